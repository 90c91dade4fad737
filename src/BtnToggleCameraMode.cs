/*
 * One button with tap and hold meanings. On foot, releasing within 0.8 seconds of the press
 * toggles the camera, while holding longer toggles sneaking; while riding, releasing dismounts.
 * onEvent records the press time and arms checkForSneak. Update watches the held button until the
 * threshold passes, then disarms, so sneaking toggles once per hold.
 */
using UnityEngine;

public class BtnToggleCameraMode : SimpleEventHandler {

	public Texture texNormal;
	public Texture texHidden;

	/// <summary>
	/// Time of the last camera switch, used to allow at most one switch per second.
	/// </summary>
	protected float timeLastToggle;
	protected float timeActivated;
	protected SimplePushButton myButton;
	/// <summary>
	/// Hold threshold in seconds separating a tap from a hold.
	/// </summary>
	protected float timeTriggerHide = .8f;
	protected bool checkForSneak;
	
	void Awake() {
		myButton = GetComponent<SimplePushButton>();
	}

	public override void onEvent(SimpleGUIElement elem) {
		// Every button event disarms the hold check first, so only a press started on foot arms
		// it.
		checkForSneak = false;
		if (myButton.btnState == SimpleButton.ButtonState.BTN_ACTIVATED) {
			if (!GameActorPlayer.instance.isRiding) {
				timeActivated = Time.time;
				checkForSneak = true;
			}
		}
		else if (myButton.btnState == SimpleButton.ButtonState.BTN_RELEASED) {
			if (GameActorPlayer.instance.isRiding) {
				GameActorPlayer.instance.dismount();
			}
			else {
				// Releases after the threshold count as holds and do not toggle the camera.
				if (Time.time - timeActivated < timeTriggerHide) {
					doToggleCamera();
				}
			}
        }
	}

	void Update() {
		if (!myButton.isEnabled) {
			return;
		}

		if (!checkForSneak) {
			return;
		}

		if (myButton.btnState == SimpleButton.ButtonState.BTN_ACTIVATED) {
			if (Time.time - timeActivated > timeTriggerHide) {
				// Holding while sneaking stops sneaking. Otherwise sneaking starts only when the
				// player is not riding, not in combat and not detected; each failure shows a
				// message.
				if (GameActorPlayer.instance.isSneaking) {
					GameActorPlayer.instance.isSneaking = false;
				}
				else {
					// Make sure we're not riding and not in combat
					if (!GameActorPlayer.instance.isRiding && !GameActorPlayer.instance.isInCombat()) {
						// Make sure we're not detected
						if (GameActorPlayer.instance.checkDetected() == null) {
							GameActorPlayer.instance.isSneaking = true;
						}
						else {
							MyGameMgr.getInstance().showMessage("Hide failed.");
						}
					}
					else {
						MyGameMgr.getInstance().showMessage("You can't hide right now.");
					}
				}
				// Disarmed after the threshold passes, whatever the outcome, so a long hold acts
				// once.
				checkForSneak = false;
			}
		}
	}
	
	protected void doToggleCamera() {
		// Toggles are limited to one per second.
		if (Time.time - timeLastToggle < 1) {
			return;
		}
		
		CameraMgr.Mode oldMode = CameraMgr.instance.cameraModeId;
		// Third person switches to first; any other mode switches to third.
		if (oldMode == CameraMgr.Mode.Third) {
			CameraMgr.instance.cameraModeId = CameraMgr.Mode.First;
		}
		else {
			CameraMgr.instance.cameraModeId = CameraMgr.Mode.Third;
		}
		
		timeLastToggle = Time.time;
	}
}
