/*
 * Moves a weapon between two parent transforms. NORMAL puts it back under tNormal with the local
 * offset captured in Awake. BACK puts it under tBack at zero offset, and MountInfoSheathed may
 * then adjust it further. configureMountPoints applies one mode to every instance under a game
 * object.
 */
using UnityEngine;

public class MountPointConfig : MonoBehaviour
{
	public enum MountPointMode { NORMAL, BACK };

	public Transform			tNormal;
	public Transform			tBack;
	
	protected MountPointMode	currentMode;
	// transform config
	protected Vector3			posOriginal;
	protected Quaternion		rotOriginal;
	
	// Use this for initialization
	void Awake () 
	{
		// Captured before any reparenting, so NORMAL mode can restore the offset the object had
		// under the parent it started with.
		posOriginal = transform.localPosition;
		rotOriginal = transform.localRotation;
	}
	
	public void setMode(MountPointMode mode)
	{
		currentMode = mode;
		if(currentMode == MountPointMode.NORMAL)
		{
			transform.parent = tNormal;
			transform.localPosition = posOriginal;
			transform.localRotation = rotOriginal;
		}
		else if(currentMode == MountPointMode.BACK)
		{
			transform.parent = tBack;
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
			
			MountInfoSheathed.configureIfExists(gameObject);
		}
	}
	
	public static void configureMountPoints(GameObject obj, MountPointMode mode)
	{
        MountPointConfig[] childrenConfigs = obj.GetComponentsInChildren<MountPointConfig>();
        for (int i = 0; i < childrenConfigs.Length; i++)
        {
            MountPointConfig child = childrenConfigs[i];
            child.setMode(mode);
        }
	}        
}
