/*
 * Claims touch input inside a horizontal band of the screen and passes activation, drag,
 * deactivation and release positions on to a GuiHackingPanel2. init collects the
 * SimpleEventHandler components from objHandler and from this object, turns minRelY and maxRelY
 * into pixel bounds and registers with SimpleGUI. A mapped controller button or a matching special
 * touch button sends onEvent to every collected handler.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiHackingCapture : SimpleGUIElement 
{
	public GuiHackingPanel2 panel;
	public float minRelY=0;
	public float maxRelY=1.0f;
	public GameObject objHandler;
	public InputHandler.ControllerInput controlBtnPress;
	public InputHandler.TouchButtonSpecial touchButtonSpecial;
	
	protected int currentFingerId=-1;
	protected float screenYMin;
	protected float screenYMax;
	
	private List<SimpleEventHandler> btnHandlers = new List<SimpleEventHandler>();
	
	public override void init()
	{
		// This guard stops handlers from being collected twice and the element from being
		// registered twice when init is called again.
		if (initialized) return;
		initialized = true;
		
		if (objHandler != null)
		{
			SimpleEventHandler[] handlers = objHandler.GetComponents<SimpleEventHandler>();
			foreach (SimpleEventHandler eh in handlers)
			{
				btnHandlers.Add(eh);
			}
		}
		// attach to the same object and get any SimpleEventHandler's
		SimpleEventHandler[] handlers2 = gameObject.GetComponents<SimpleEventHandler>();
		foreach (SimpleEventHandler eh in handlers2)
		{
			btnHandlers.Add(eh);
		}
		if (btnHandlers == null) Debug.Log ("Warning: Button handler is null for TapCapture: " + gameObject.name);
		
		// Calc touch bounds using the screen size.
		screenYMin = minRelY * Screen.height;
		// The bounds are in screen pixels and are computed once here: at 1080 pixels high, minRelY
		// 0.25 and maxRelY 1 accept y from 270 to 1080.
		screenYMax = maxRelY * Screen.height;
		
		SimpleGUI.instance.addElement(this, true);
	}
		
	public override bool processActivated(Vector2 pos, int fingerId)
	{
		// The finger is remembered so that isInBounds keeps accepting it outside the band;
		// processReleased forgets it by setting -1.
		currentFingerId = fingerId;
		panel.onActivated(pos);
		return true;
	}
	
	public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId)
	{
		panel.onActiveContinued(pos, posDelta);
		return false;
	}
	
	public override bool processDeactivated(Vector2 pos, int fingerId)
	{
		panel.onDeactivated(pos);
		return false;
	}
	
	public override bool processReleased(Vector2 pos, int fingerId)
	{
		currentFingerId = -1;
		panel.onReleased(pos);
		return false;
	}
	
	public override bool isInBounds(Vector2 pos, int fingerId)
	{
		// once we've claimed an input finger, we keep it even if we're outside the local touch bounds
		if (currentFingerId > -1 && fingerId == currentFingerId) return true;
		
		if (pos.y < screenYMin)
		{
			return false;
		}
		if (pos.y > screenYMax)
		{
			return false;
		}
		
		return true;
	}
	
	public override void processController()
	{
		// Setting controlBtnPress to NONE turns this path off; otherwise the button press is
		// consumed here when it fires.
		if (controlBtnPress != InputHandler.ControllerInput.NONE && InputHandler.instance.mapControllerInput[controlBtnPress].getButtonDownConsume())
		{
			// trigger button downs if assigned to a controller input
			foreach (SimpleEventHandler eh in btnHandlers)
			{
				eh.onEvent(this);
			}
		}
	}
	
	public override bool processTouchButtonSpecial(InputHandler.TouchButtonSpecial btn)
	{
		// This only handles the special button it is assigned to and reports false for any other.
		if (touchButtonSpecial == btn)
		{
			foreach (SimpleEventHandler eh in btnHandlers)
			{
				eh.onEvent(this);
			}
			return true;
		}
		return false;
	}
}
