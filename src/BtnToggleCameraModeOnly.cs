/*
 * Dismounts when pressed while riding. Otherwise it switches between third- and first-person
 * camera, at most once per second; any mode other than third goes to third.
 */
using UnityEngine;

public class BtnToggleCameraModeOnly : SimpleEventHandler {

	protected float timeLastToggle;
	protected SimplePushButton myButton;
	
	void Awake() {
		myButton = GetComponent<SimplePushButton>();
	}
	
	public override void onEvent(SimpleGUIElement elem) {
		if (GameActorPlayer.instance.isRiding) {
				GameActorPlayer.instance.dismount();
		}
		else {
			doToggleCamera();
		}
	}
	
	protected void doToggleCamera() {
		if (Time.time - timeLastToggle < 1) {
			return;
		}
		
		CameraMgr.Mode oldMode = CameraMgr.instance.cameraModeId;
		if (oldMode == CameraMgr.Mode.Third) {
			CameraMgr.instance.cameraModeId = CameraMgr.Mode.First;
		}
		else {
			CameraMgr.instance.cameraModeId = CameraMgr.Mode.Third;
		}
		
		timeLastToggle = Time.time;
	}
}
