/*
 * Sets the camera manager's mode to the mode configured on this button when it is pressed.
 */
using UnityEngine;

public class BtnSetCameraMode : SimpleEventHandler {

	public CameraMgr.Mode camMode;
	
	// Use this for initialization
	void Awake () {
	
	}
	
	public override void onEvent(SimpleGUIElement elem) {
		CameraMgr.instance.cameraModeId = camMode;
	}
}
