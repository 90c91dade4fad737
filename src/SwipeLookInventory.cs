/*
 * Swipe region that orbits the object named "CameraPostGui" around the player while a finger is
 * held. Drag input only updates a smoothed turn amount (tmp); LateUpdate applies it around world
 * up through the player's position. Region bounds and finger capture work as in the other
 * swipe-look elements.
 */
using UnityEngine;

public class SwipeLookInventory : SimpleGUIElement
{
	public GameObject target;
	public float minRelY;
	public float turnSpeed = 20f;
	public float minRelX = 0.3f;
	public float maxRelX = 0.7f;
	public float maxRelY = 0.85f;

	protected float screenXMin;
	protected float screenXMax;
	protected float screenYMin;
	protected float screenYMax;
	
	protected Transform tPlayer;
	protected float angleUp;
	protected float angleY;
	protected float lastTurnSpeed;
	protected float tmp;
	protected float tmp2;
	protected float lastLookUpSpeed;
	protected int fingerId = -1;

	void Awake()
	{
	}

	public override void init()
	{
		guiLayer = 3;

		screenXMin = (minRelX * Screen.width);
		screenXMax = (maxRelX * Screen.width);
		screenYMin = (minRelY * Screen.height);
		screenYMax = (maxRelY * Screen.height);
		SimpleGUI.instance.addElement(this, true);
	}

	public override bool processActivated(Vector2 pos, int fingerId)
	{
		this.fingerId = fingerId;
		
		return false;
	}

	/// <summary>
	/// Uses the same averaging as frame smoothing: half of the new delta term plus half of the last
	/// value. The result is stored in tmp for LateUpdate to apply; no movement resets it to 0.
	/// </summary>
	public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId)
	{
		if (Mathf.Abs(posDelta.x) > 0)
		{
			tmp = ((posDelta.x * turnSpeed * SimpleGUI.instance.timeDeltaReal) + lastTurnSpeed) * 0.5f;
			
			lastTurnSpeed = tmp;

			angleY += tmp;
		}
		else
		{
			lastTurnSpeed = 0f;
			
			tmp = 0;
		}
		

		
		return false;
	}

	/// <summary>
	/// Clearing fingerId and tmp stops LateUpdate from rotating after release.
	/// </summary>
	public override bool processDeactivated(Vector2 pos, int fingerId)
	{
		this.fingerId = -1;
		
		tmp = 0;
		
		return false;
	}
	
	/// <summary>
	/// Lookups are lazy, one per frame: the player transform first, then the target on a later
	/// frame, and rotation starts only once both exist. The rotation is by +tmp, so it follows the
	/// drag sign.
	/// </summary>
	void LateUpdate()
	{
		if (isEnabled == true)
		{
			if (tPlayer == null)
			{
				tPlayer = GameActorPlayer.instance.myTransform;
			}
			else if (target == null)
			{
				target = GameObject.Find ("CameraPostGui");
			}
			else
			{
				if (fingerId != -1)
				{
					target.transform.RotateAround(tPlayer.position, Vector3.up, tmp);
				}
			}
		}
	}
	
	/// <summary>
	/// A finger that is already captured stays in bounds wherever it moves.
	/// </summary>
	public override bool isInBounds(Vector2 pos, int fingerId)
	{
		if (this.fingerId == fingerId)
		{
			return true;
		}
		
		if (pos.x < screenXMin) { return false; }
		if (pos.x > screenXMax) { return false; }
		if (pos.y < screenYMin) { return false; }
		if (pos.y > screenYMax) { return false; }
		
		return true;
	}
}
