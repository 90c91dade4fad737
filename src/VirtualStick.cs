/*
 * On-screen virtual joystick: an area of the screen (relPos is its upper-left corner, relSize its size, both
 * screen fractions) where a finger that lands grabs the stick. Dragging the finger away from where it landed
 * gives the direction vDir (screen up = forward) and the power 0..1 (full at radiusRel of the screen height).
 * Lifting the finger, hiding the stick or forceReset lets it go. With a controller, the left stick drives it
 * while no finger holds it. The VirtualStickHandlers on the object are told after each change (onStick); the
 * player reads vDir, power and isGrabbed every frame.
 */
using UnityEngine;

[AddComponentMenu("SimpleGUI/VirtualStick")]
public class VirtualStick : SimpleGUIElement
{
	public Vector2 relSize = new Vector2(0.5f, 0.5f);
	public float radiusRel = 0.1f;

	public Vector2 vDir = Vector2.zero;
	public float power = 0f;
	public bool isGrabbed = false;

	protected int fingerGrab = -1;
	protected Vector2 posStart;
	protected VirtualStickHandler[] handlers;

	public override void init()
	{
		if (initialized)
			return;

		base.init();

		handlers = GetComponents<VirtualStickHandler>();
		updatePosition();
		SimpleGUI.instance.addElement(this, true);
	}

	public void forceReset()
	{
		isGrabbed = false;
		fingerGrab = -1;
		power = 0f;
		vDir = Vector2.zero;
	}

	protected void setStick(Vector2 v, float pow)
	{
		vDir = v;
		power = Mathf.Clamp01(pow);
		foreach (VirtualStickHandler h in handlers)
		{
			h.onStick(this);
		}
	}

	public override void calcScreenRect()
	{
		Vector2 vPos = guiToScreen(getInheritedPos());
		Vector2 vSize = relToScreen(relSize);
		r.Set(vPos.x, vPos.y - vSize.y, vSize.x, vSize.y);
	}

	public override bool isInBounds(Vector2 pos, int fingerId)
	{
		if (fingerId == fingerGrab)
			return true;
		return r.Contains(pos);
	}

	public override bool processActivated(Vector2 pos, int fingerId)
	{
		isGrabbed = true;
		fingerGrab = fingerId;
		posStart = pos;
		setStick(Vector2.zero, 0f);
		return true;
	}

	public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId)
	{
		Vector2 v = pos - posStart;
		setStick(v.normalized, v.magnitude / (radiusRel * Screen.height));
		return true;
	}

	public override bool processDeactivated(Vector2 pos, int fingerId)
	{
		forceReset();
		setStick(Vector2.zero, 0f);
		return true;
	}

	public override void processController()
	{
		if (fingerGrab >= 0 || !InputHandler.instance.mapControllerInput.ContainsKey(InputHandler.ControllerInput.LStickX))
			return;

		Vector2 v = new Vector2(InputHandler.instance.mapControllerInput[InputHandler.ControllerInput.LStickX].getAxis(),
		                        InputHandler.instance.mapControllerInput[InputHandler.ControllerInput.LStickY].getAxis());
		setStick(v.normalized, v.magnitude);
	}

	public override void onHide()
	{
		forceReset();
	}
}
