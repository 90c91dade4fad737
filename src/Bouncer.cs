/*
 * Moves the object back and forth along bounceOffset. The motion is centred on basePos in world
 * space, or on the local origin when useLocalPosition is set.
 */
using UnityEngine;

public class Bouncer : MonoBehaviour 
{
	public Vector3 bounceOffset = Vector3.up;
	public float   speed        = 1;
	public bool    useLocalPosition;
	
	protected Transform myTransform;
	protected Vector3   basePos;

	// Use this for initialization
	void Start () 
	{
		myTransform = transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if ( useLocalPosition )
		{
			// PingPong runs 0 to 1 and back, so the factor runs -0.5 to 0.5; with speed 1 one full
			// round trip takes two seconds.
			myTransform.localPosition = ( Mathf.PingPong( speed * Time.time, 1.0f ) - 0.5f ) * bounceOffset;
		}
		else
		{
			// basePos stays zero until setBasePosition is called.
			myTransform.position = basePos + ( Mathf.PingPong( speed * Time.time, 1.0f ) - 0.5f ) * bounceOffset;
		}
	}
	
	public void setBasePosition( Vector3 basePos )
	{
		this.basePos = basePos;
	}
}
