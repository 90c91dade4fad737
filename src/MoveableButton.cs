/*
 * A GUI button that the user can drag, saving its position in PlayerPrefs under the keys named by
 * PROP_X and PROP_Y and restoring it when shown. init collects SimpleEventHandler components from
 * objHandler and from its own GameObject and registers the button with SimpleGUI. The press, drag
 * and release callbacks then move the button and notify those handlers. While the button is
 * grabbed, isInBounds keeps accepting the grabbing finger, so a drag that leaves the rect still
 * ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("SimpleGUI/MoveableButton")]
public class MoveableButton : SimpleButton
{
	public string PROP_X = "ButtonX";
	public string PROP_Y = "ButtonY";

	public bool sendActivateEvent;
	public GameObject objHandler;

	protected int fingerId = -1;
	protected List<SimpleEventHandler> btnHandlers = new List<SimpleEventHandler>();
	protected bool isGrabbed;
	protected float defaultX, defaultY;

	#region methods

	public override void init()
	{
		if (initialized)
			return;

		base.init();

		fingerId = -1;
		isGrabbed = false;

		createQuad();

		// The position at first init becomes the default that reset restores.
		defaultX = relPos.x;
		defaultY = relPos.y;

		if (objHandler != null) {
			SimpleEventHandler[] handlers = objHandler.GetComponents<SimpleEventHandler>();
			foreach (SimpleEventHandler simpleHandler in handlers) {
				btnHandlers.Add(simpleHandler);
			}
		}

		// Additional handler in same object
		SimpleEventHandler[] handlersObj = this.gameObject.GetComponents<SimpleEventHandler>();
		if (handlersObj != null) {
			foreach (SimpleEventHandler simpleHandler in handlersObj) {
				btnHandlers.Add(simpleHandler);
			}
		}


		if (btnHandlers == null) {
			print("Warning: Button handler is null for Button: " + this.gameObject.name);
		}

		if (btnHandlers.Count < 1) {
			print ("Warning no button handlers for button : " + this.gameObject.name);
		}


		btnState = ButtonState.BTN_DEACTIVATED;
		
		SimpleGUI.instance.addElement(this, true);
	}

	public override void onShow()
	{
		this.meshRenderer.enabled = true;

		float posXStam = PlayerPrefs.GetFloat (PROP_X, 0);
		float posYStam = PlayerPrefs.GetFloat (PROP_Y, 0);

		Vector2 pos = Vector2.zero;
		// A stored 0 counts as not saved. If only X was saved, pos.y stays 0 and the button moves
		// to (X, 0). If neither was saved, the current position is kept.
		if (posXStam != 0) {
			pos.x = posXStam;
		}
		if (posYStam != 0) {
			pos.y = posYStam;
		}

		if (posXStam != 0 || posYStam != 0) {
			this.setPositionGuiRelative(pos);
		}

		calcScreenRect();
		fingerId = -1;
		isGrabbed = false;

		if (btnHandlers != null) {
			foreach (SimpleEventHandler simpleHandler in btnHandlers) {
				simpleHandler.onShowElement(this);
			}
		}
	}

	public void reset()
	{
		setPositionGuiRelative(new Vector2(defaultX, defaultY));
		PlayerPrefs.SetFloat(PROP_X, defaultX);
		PlayerPrefs.SetFloat(PROP_Y, defaultY);
	}

	/// <summary>
	/// Remembers the grabbing finger so that isInBounds can keep following it during the drag.
	/// </summary>
	public override bool processActivated(Vector2 pos, int fingerId)
	{
		btnState = ButtonState.BTN_ACTIVATED;
		this.fingerId = fingerId;
		isGrabbed = true;

		if (sendActivateEvent) {
			if (btnHandlers != null) {
				foreach (SimpleEventHandler handler in btnHandlers) {
					handler.onEvent(this);
				}
			}
		}

		return true;
	}

	public override bool processActiveContinued (Vector2 pos, Vector2 posDelta, int fingerId)
	{
		// Flips the y of the converted pixel delta before adding it. The new position is written
		// to PlayerPrefs on every move event, not only on release.
		Vector2 delta = screenToRel(posDelta);
		delta.y *= -1;
		Vector2 newPos = relPos + delta;

		this.setPositionGuiRelative(newPos);

		PlayerPrefs.SetFloat(PROP_X, newPos.x);
		PlayerPrefs.SetFloat(PROP_Y, newPos.y);

		return true;
	}

	public override bool processDeactivated(Vector2 pos, int fingerId)
	{
		btnState = ButtonState.BTN_DEACTIVATED;
		
		// Handlers hear about deactivation only when sendActivateEvent is set, whereas
		// processReleased always notifies them.
		if (sendActivateEvent) {
			if (btnHandlers != null) {
				foreach (SimpleEventHandler handler in btnHandlers) {
					handler.onEvent(this);
				}
			}
		}

		fingerId = -1;
		isGrabbed = false;

		return true;
	}

	public override bool processReleased(Vector2 pos, int fingerId)
	{
		btnState = ButtonState.BTN_RELEASED;

		if (btnHandlers != null) {
			foreach (SimpleEventHandler handler in btnHandlers) {
				handler.onEvent(this);
			}
		}

		fingerId = -1;
		isGrabbed = false;

		return true;
	}


	public override bool isInBounds(Vector2 pos, int fingerId)
	{
		// If a button is dragged off screen or outside of 
		// original bounds, it may fail to receive
		// a released event. We can return true here if the
		// current pointer id matches
		if (isGrabbed && fingerId == this.fingerId)
			return true;

		if (r.Contains (pos)) {
			return true;
		}

		return false;
	}
	#endregion
}
