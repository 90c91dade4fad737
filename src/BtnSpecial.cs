/*
 * Drives the special-action button. Presses reach the player only once the special has recharged.
 * Each frame after updates, the button is hidden when the player should not see it, or tinted
 * white when ready and grey while recharging.
 */
using UnityEngine;

public class BtnSpecial : SimpleEventHandler {

	protected SimplePushButton myButton;

	/// <summary>
	/// Base recharge in seconds on foot, multiplied by the RECHARGE_BONUS attribute factor in
	/// isSpecialReady.
	/// </summary>
	protected static float SPECIAL_RECHARGE = 120;

	void Awake() {
		myButton = GetComponent<SimplePushButton>();
	}
	
	public override void onEvent(SimpleGUIElement elem) {
		if (isSpecialReady()) {
			GameActorPlayer.instance.onActionSpecial(myButton.btnState);
		}
	}

	protected bool isSpecialReady() {
		// While riding, the vehicle special uses its own fixed 5-second cooldown instead of the
		// scaled recharge.
		if (GameActorPlayer.instance.isRiding) {
			if (Time.time - GameActorPlayer.instance.timeLastVehicalSpecial > 5) {
				return true;
			}
			else {
				return false;
			}
		}
		
		// If the factor were 0.75, the special would be ready 120 × 0.75 = 90 seconds after the
		// last one.
		if (Time.time - GameActorPlayer.instance.timeLastSpecial > SPECIAL_RECHARGE * GameActorPlayer.instance.attMgr.getAttributeValueAsPercentFactorNegative(Attribute.AttributeId.RECHARGE_BONUS)) {
			return true;
		}
		else {
			return false;
		}
	}

	void LateUpdate() {
		// Frames are skipped while the button has no Renderer, since the tint below needs one.
		if (myButton.GetComponent<Renderer>() == null) {
			return;
		}

		if (myButton.isEnabled) {
			if (!GameActorPlayer.instance.shouldShowSpecialButton()) {
				myButton.hide(false);
				return;
			}
			if (isSpecialReady()) {
				myButton.GetComponent<Renderer>().material.color = Color.white;
			}
			else {
				myButton.GetComponent<Renderer>().material.color = Color.grey;			}
		}
	}
}
