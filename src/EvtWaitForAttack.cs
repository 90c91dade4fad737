using UnityEngine;

/// <summary>
/// shows the attack button and waits until the user has attacked and released it
/// </summary>
public class EvtWaitForAttack : CutSceneEvent {
	public bool hideAfterComplete;
	
	public static EvtWaitForAttack create(bool hideAfterComplete) {
		EvtWaitForAttack evt = (EvtWaitForAttack)ScriptableObject.CreateInstance(typeof(EvtWaitForAttack));
		evt.hideAfterComplete = hideAfterComplete;
		return evt;
	}
	
	public override void onActivate (CutScene cs) {
		GameActorPlayer.instance.attackButton.show(true);
	}
	
	public override void onUpdate (CutScene cs) {
		if (GameActorPlayer.instance.getTimeSinceLastAttack() < 1) {
			if (GameActorPlayer.instance.attackButton.btnState == SimpleButton.ButtonState.BTN_RELEASED) {
				setComplete();
				
				if (hideAfterComplete) {
					GameActorPlayer.instance.attackButton.hide(true);
				}
			}
		}
	}
}
