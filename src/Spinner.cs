/*
 * Rotates the object every frame around axis by speed times the frame's elapsed seconds, so speed
 * is a rate per second.
 */
using UnityEngine;

public class Spinner : MonoBehaviour
{
    public Vector3 axis;
    public float speed;

    protected Transform myTransform;

    void Start()
    {
        myTransform = transform;
    }
    void Update()
    {
        myTransform.RotateAround(axis, Time.deltaTime * speed);
    }
}
