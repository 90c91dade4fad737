/*
 * Full-width band between minRelY and maxRelY of the screen height. It is registered as a GUI
 * element and also as a raw touch handler. Raw touches record where a touch began, and when it
 * ends the distance travelled is compared with 6% of screen width (60 px on a 1000 px screen).
 */
using UnityEngine;

public class SwipeShowActions : SimpleGUIElement
{
	public float minRelY = 0.2f;
	public float maxRelY = 0.85f;

	protected float screenXMin;
	protected float screenXMax;
	protected float screenYMin;
	protected float screenYMax;
	
	protected Vector2 posActivateStart;

	public override void init()
	{
		screenXMin = 0;
		screenXMax = Screen.width;
		screenYMin = (minRelY * Screen.height);
		screenYMax = (maxRelY * Screen.height);
		
		SimpleGUI.instance.addElement(this, false);
		
		SimpleGUI.instance.getInputHandler().listTouchHandlers.Add(ProcessTouch);
	}
	
	/// <summary>
	/// Reports every continued drag inside the band as handled.
	/// </summary>
	public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId)
	{
		return true;
	}

	public override bool isInBounds(Vector2 pos, int fingerId)
	{
		if (pos.x < screenXMin) { return false; }
		if (pos.x > screenXMax) { return false; }
		if (pos.y < screenYMin) { return false; }
		if (pos.y > screenYMax) { return false; }
		return true;
	}

	public void ProcessTouch(Vector2 pos, TouchPhase phase, int fingerId, int tapCount, Vector2 posDelta)
	{
		// Raw touches are ignored while the element is disabled.
		if (isEnabled == false) { return; }

		if (phase == TouchPhase.Began)
		{
			posActivateStart = pos;
		}
		else if (phase == TouchPhase.Ended)
		{
			if (Vector2.Distance(posActivateStart, pos) < Screen.width * 0.06f)
			{
			}
		}
	}
}
