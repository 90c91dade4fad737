/*
 * Shows the controller-mapping screen and hides its own button whenever no controller is present.
 */
using UnityEngine;

public class BtnShowControllerMap : SimpleEventHandler {

	public SimpleGUIElement elemBackgroundPaused;

	private SimpleGUIElement elem;
	
	void Start() {
		elem = GetComponent<SimpleGUIElement>();
	}

	void LateUpdate() {
		// Checked every frame after updates, so the button disappears as soon as no controller is
		// reported, even if something else showed it.
		if (!InputHandler.hasController && elem.isEnabled) {
			elem.hide(true);
		}
	}

	public override void onEvent(SimpleGUIElement elem) {
		if (MyGameMgr.globalState == MyGameMgr.GlobalState.PLAY) {
			// During play the mappings replace every other element, so the paused background has
			// to be shown again when the game is paused.
			SimpleGUI.instance.showOnlyElementsWithTag("GuiControllerMappings");	
			if (GameMgr.instance.isGamePaused()) {
				elemBackgroundPaused.show(true);
			}
		}
		else {
			SimpleGUI.instance.showOnlyElementsWithTag("GuiControllerMappings");	
		}
	}
}
