/*
 * Handles the quit-to-main-menu button. The first press opens a confirm dialog, and the dialog's
 * two choices are routed back into this same handler. Only the MainMenuReturn choice leaves the
 * game; Cancel closes it with no effect.
 */
using UnityEngine;

public class BtnReturnToMainMenu : SimpleEventHandler {
	
	protected float timeLastFired = 0;

	// Use this for initialization
	void Awake () {
	
	}
	
	public override void onEvent(SimpleGUIElement elem) {
		if (elem.elemData1 == "MainMenuReturn") {
			MyGameMgr.getInstance().returnToMainMenu();
		}
		else if (elem.elemData1 == "Cancel") {
			// do nothing
		}
		else {
			// Show confirm dialog
			GuiConfirmDialog.instance.showConfirmDialog(this, false, "Quit without saving?", null, "MainMenuReturn", "Cancel");
		}
	}
}
