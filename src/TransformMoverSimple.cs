/*
 * Moves the object along its own forward direction every frame at speed units per second.
 */
using UnityEngine;

public class TransformMoverSimple : MonoBehaviour {
	
    public float speed;

    protected Transform myTransform;
	
	void Awake ()
	{
		myTransform = transform;
	}
	
	void Update ()
	{
        myTransform.position += myTransform.forward * speed * Time.deltaTime;
	}
}
