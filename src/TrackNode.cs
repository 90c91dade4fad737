/*
 * Marks one point in a chain of nodes. In the editor it draws a green line to objNextNode. When
 * selected, it also draws a red ray along its forward axis and a yellow sphere of radius 1.
 */
using UnityEngine;

public class TrackNode : MonoBehaviour {
	public GameObject objNextNode;
	public float nodeTime = 3;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void OnDrawGizmos()
    {
		bool enabled = true;
		if(!enabled)
		{
			return;
		}
		
        if (objNextNode != null)
        {
			Gizmos.color = Color.green;
			Gizmos.DrawLine(transform.position,objNextNode.transform.position);
        }
    }
	
	void OnDrawGizmosSelected(){
		
		Gizmos.color = Color.red;
		Vector3 f = transform.TransformDirection(Vector3.forward)*4;
		Gizmos.DrawRay(transform.position, f);
		
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(transform.position,1);
	}
}
