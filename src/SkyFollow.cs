/*
 * Copies tFollow's rotation onto this object every frame in LateUpdate, after other updates have
 * moved the target.
 */
using UnityEngine;

public class SkyFollow : MonoBehaviour 
{
	public Transform tFollow;
	private Transform myTransform;

	// Use this for initialization
	void Start () 
	{
		myTransform = transform;
	}
	
	// Update is called once per frame
	void LateUpdate () 
	{
		myTransform.rotation = tFollow.rotation;
	}
}
