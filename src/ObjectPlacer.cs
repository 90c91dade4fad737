/*
 * Holds settings for placing objects on surfaces, and while selected draws the placement radius
 * around lastMouseTerrainPos.
 */
using UnityEngine;

[AddComponentMenu("Node/Object Placer")]
public class ObjectPlacer : MonoBehaviour 
{
	public LayerMask placeOnLayers = 0;
	public int objectLayer = 16;
	public int objectsPerClick = 1;
	public float placeRadius = 5.0f;
	public float minScale = 1.0f;
	public float maxScale = 1.0f;
    public Vector3 lastMouseTerrainPos = new Vector3();

    public ObjectOrient orient;
    public GameObject[] objects;

    public float[] fixedOffsets;
    public float[] randomOffsets;

    public enum ObjectOrient
    {
        NONE = 0,
        SURFACE,
        RANDOM_Y,
        RANDOM_XYZ
    }

	// Use this for initialization
	void Start() 
	{
	}

	void OnDrawGizmosSelected() 
	{
		if (enabled)
		{
			Gizmos.color = Color.yellow;
			Gizmos.DrawWireSphere(lastMouseTerrainPos, placeRadius);
		}
	}

	public string getObjectPlacerParentName()
	{
		// For example, an object named "Rocks" gives "RocksPlaced".
		return gameObject.name + "Placed";
	}
}
