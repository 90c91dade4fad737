/*
 * Quad GUI element for switching weapons. A horizontal swipe right selects the previous weapon, a
 * swipe left the next, and a single tap reloads. A controller axis and button do the same. The
 * finger that grabbed the wheel stays in bounds until release, so a swipe can end outside the
 * quad.
 */
using UnityEngine;

public class WeaponWheel : SimpleQuad
{
	public bool isVertical;
	public InputHandler.ControllerInput controlButton;
	public InputHandler.ControllerInput controlAxis;

	protected int fingerGrab = -1;	// no finger holds the wheel yet
	protected Vector2 posStart;
	protected Vector2 vScratch;
	protected int axisScratch;

	public override void init ()
	{
		// The initialized guard keeps repeated init calls from building a second quad or
		// registering twice.
		if (initialized) return;
		
		base.init();

		createQuad();
		
		SimpleGUI.instance.addElement (this, true);
	}

	public override void onShow()
	{
		meshRenderer.enabled = true;
		// The screen rect r used by isInBounds is recomputed each time the wheel is shown.
		calcScreenRect();
	}

	public override bool processActivated(Vector2 pos, int fingerId)
	{
		Debug.Log("Activated Wheel");
		
		posStart = pos;
		
		fingerGrab = fingerId;
		
		return true;
	}
	
	public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId)
	{
		return true;
	}

	public override bool processDeactivated(Vector2 pos, int fingerId)
	{
		// The swipe must exceed 3% of screen height (32.4 px at 1080). A dot product above 0.5
		// means within 60° of horizontal: (40, 30) normalizes to (0.8, 0.6), gives 0.8 and selects
		// the previous weapon.
		vScratch = (pos - posStart);
		
		if (vScratch.magnitude > Screen.height * 0.03f)
		{	
			if (Vector2.Dot(vScratch.normalized, Vector2.right) > 0.5f)
			{
				GameActorPlayer.instance.previousWeapon();
			}
			else if (Vector2.Dot(vScratch.normalized, -Vector2.right) > 0.5f)
			{
				GameActorPlayer.instance.nextWeapon();
			}
			
			// The sound plays for any swipe past the threshold, including a near-vertical one that
			// changes no weapon.
			GetComponent<AudioSource>().Play();
		}
		
		fingerGrab = -1;

		Debug.Log("Deactivated Wheel");
		
		return true;
	}
	
	public override bool processReleased(Vector2 pos, int fingerId)
	{
		fingerGrab = -1;

		Debug.Log("Released Wheel");
		
		return true;
	}

	public override bool processSingleTap(Vector2 pos, int fingerId)
	{
		Debug.Log("Single Tap");
		GameActorPlayer.instance.reload();
		
		return true;
	}
	
	public override bool isInBounds(Vector2 pos, int fingerId)
	{
		if (fingerId == fingerGrab)
		{
			return true;
		}
	
		if (r.Contains(pos))
		{
			return true;
		}

		return false;
	}
	
	public override void processController()
	{
		if (controlAxis != InputHandler.ControllerInput.NONE)
		{
			// A discrete axis value of +1 selects the previous weapon and -1 the next. The button
			// read is consumed, so one press reloads once.
			axisScratch = (int)InputHandler.instance.mapControllerInput[controlAxis].getAxisDiscreteWithInterval();
			
			if (axisScratch == 1)
			{
				GameActorPlayer.instance.previousWeapon();
			}
			else if (axisScratch == -1)
			{
				GameActorPlayer.instance.nextWeapon();
			}
		}
		
		if (controlButton != InputHandler.ControllerInput.NONE)
		{
			if (InputHandler.instance.mapControllerInput[controlButton].getButtonDownConsume())
			{
				GameActorPlayer.instance.reload();
			}
		}
	}
}
