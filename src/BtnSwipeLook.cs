/*
 * Forwards the four phases of an animated button's touch (activated, continued, deactivated,
 * released) to the SwipeLook object found by name at start. It does this only while look has been
 * enabled through setEnableLook.
 */
using UnityEngine;

public class BtnSwipeLook : AnimatedButtonHandler {

	protected SwipeLook swipeLook;
	protected bool enableLook = false;
	
	void Start() {
		swipeLook = GameObject.Find("SwipeLook").GetComponent<SwipeLook>();
	}

	public void setEnableLook(bool b) {
		enableLook = b;
	}
	
	public override void processButtonActivated(AnimatedButton btn, Vector2 pos, int fingerId) {
		if (enableLook) {
			swipeLook.processActivated(pos, fingerId);
		}
	}
	
	public override void processButtonActiveContinued(AnimatedButton btn, Vector2 pos, Vector2 posDelta, int fingerId) {
		if (enableLook && btn.power >= 0) {
			// The drag delta is scaled by the main camera's field of view over 60, so at a
			// 30-degree view the look moves half as far per pixel. Continued drags are ignored
			// while the button's power is negative.
			swipeLook.processActiveContinued(pos, posDelta * (CameraMgr.instance.camMain.fieldOfView / 60.0f), fingerId);
		}
	}

	public override void processButtonDeactivated(AnimatedButton btn, Vector2 pos, int fingerId) {
		if (enableLook) {
			swipeLook.processDeactivated(pos, fingerId);
		}
	}

	public override void processButtonReleased(AnimatedButton btn, Vector2 pos, int fingerId) {
		if (enableLook) {
			swipeLook.processReleased(pos, fingerId);
		}
	}
}
