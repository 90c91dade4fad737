/*
 * On an event, shows only the GUI tags that fit the current state: the pause menu tabs and options
 * or the in-game GUI during play, and otherwise the full or simple main menu depending on saves.
 */
using UnityEngine;

public class BtnHideControllerMap : SimpleEventHandler {
	
	void Awake () {
	}
	
	public override void onEvent(SimpleGUIElement elem) {
		if (MyGameMgr.globalState == MyGameMgr.GlobalState.PLAY) {
			if (GameMgr.instance.isGamePaused()) {
				SimpleGUI.instance.showOnlyElementsWithTags(
					"GuiMenuTabs",
					"GuiMenuOptions");			
			}
			else {
				SimpleGUI.instance.showOnlyElementsWithTag("GuiGame");
			}
		}
		else {
			
			if (MainMenuInit.instance.hasSaves) {
				SimpleGUI.instance.showOnlyElementsWithTag("GuiMainMenu");
			}
			else {
				SimpleGUI.instance.showOnlyElementsWithTag("GuiMainMenuSimple");
			}
		}
	}

}
