/*
 * Zeroes the linear and angular velocity of every non-kinematic rigidbody when it enters the
 * trigger and again on each physics step it stays, holding it still inside the volume.
 */
using UnityEngine;

public class PhysicsStop : MonoBehaviour 
{
	// Use this for initialization
	void Start () {
	}
	
	void OnTriggerEnter(Collider other)
	{
		// zero out velocity
		if (other.GetComponent<Rigidbody>() != null && !other.GetComponent<Rigidbody>().isKinematic) {
			other.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			other.GetComponent<Rigidbody>().velocity = Vector3.zero;
		}
	}
	
	void OnTriggerStay(Collider other)
	{
		// zero out velocity
		if (other.GetComponent<Rigidbody>() != null && !other.GetComponent<Rigidbody>().isKinematic) {
			other.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			other.GetComponent<Rigidbody>().velocity = Vector3.zero;
		}
	}
}
