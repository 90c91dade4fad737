/*
 * Third-person follow camera that also acts as a touch element. Horizontal drags inside a band of
 * the screen orbit it around the player. LateUpdate eases an invisible target toward the player
 * and keeps the camera within a distance range, at the target's height and facing it. init must
 * run before LateUpdate, because it sets myTransform and creates tCamTarget.
 */
using UnityEngine;

public class CameraFollow : SimpleGUIElement 
{
	public Transform tFollow;
	public float     followOffsetY = 2.0f;
	public float     minDistance;
	public float     maxDistance;
	public float     dampFactor    = 6;
	public float     turnSpeed     = 20.0f;
	public float     minRelY       = 0.2f;
	public float     maxRelY       = 0.85f;
	
	protected Vector3       vOffset = Vector3.zero;
	protected Transform     tCamTarget;
	protected Vector3       myTargetPos;
	
	public bool enableSwipeToLook;
	
	protected Quaternion qTarget;
	protected float      screenYMin;
	protected float      screenYMax;
	protected float      tmp;
	protected float      lastTurnSpeed;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	public override void init()
	{
		myTransform = transform;
		
		GameObject goCamTarget = new GameObject( "CameraTarget" );

		if ( tFollow == null )
		{
			// Throws if no object named Player exists.
			tFollow = GameObject.Find( "Player" ).transform;
		}

		tCamTarget = goCamTarget.transform;
		vOffset.y = followOffsetY;

		guiLayer = -10;

		// On a 1000-pixel-high screen the defaults accept touches with y between 200 and 850.
		screenYMin = minRelY * Screen.height;
		screenYMax = maxRelY * Screen.height;

		SimpleGUI.instance.addElement( this, true );
	}
	
	public override bool processActiveContinued( Vector2 pos, Vector2 posDelta, int fingerId )
	{
		tmp = 0;
		
		if ( Mathf.Abs( posDelta.x ) > 0 )
		{
			// Half of the previous step carries over as momentum; a 10-pixel drag at turnSpeed 20
			// and 0.02 seconds per frame gives 4 degrees plus half the last step.
			tmp = posDelta.x * turnSpeed * Time.deltaTime + lastTurnSpeed * 0.5f;
			lastTurnSpeed = tmp;
			
		}
		
		if ( tmp != 0 )
		{
			myTransform.RotateAround( tCamTarget.position, Vector3.up, tmp );
		}
		
		return true;
	}

	void LateUpdate()
	{
		tCamTarget.position = Vector3.Lerp( tCamTarget.position, tFollow.position + vOffset, Time.deltaTime * dampFactor );
		
		myTargetPos = myTransform.position;
		
		float dist = Vector3.Distance( myTransform.position, tCamTarget.position );
		
		if ( dist > maxDistance )
		{
			float diff = dist - maxDistance;
			// diff is positive above maxDistance and negative below minDistance, so the camera
			// moves forward or back along its view; at 12 units with maxDistance 10 it moves 2
			// units forward.
			myTargetPos = myTransform.position + myTransform.forward * diff;
		}
		else if ( dist < minDistance )
		{
			float diff = dist - minDistance;
			myTargetPos = myTransform.position + myTransform.forward * diff;
		}
		
		// The camera is held at the target's height, which already includes followOffsetY.
		myTargetPos.y = tCamTarget.position.y;
		
		myTransform.position = Vector3.Lerp( myTransform.position, myTargetPos, Time.deltaTime * dampFactor );

		Vector3 camDiff = tCamTarget.position - myTransform.position;
		camDiff.Normalize();
		myTransform.rotation = Quaternion.Slerp( myTransform.rotation, 
											     Quaternion.LookRotation( camDiff ),
											     Time.deltaTime * dampFactor ); 
	}

	public override bool isInBounds ( Vector2 pos, int fingerId ) 
	{
		if ( pos.y < screenYMin )
		{
			return false;
		}
		
		if ( pos.y > screenYMax )
		{
			return false;
		}
		
		return true;
	}
}
