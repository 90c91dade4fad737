/*
 * Asks AdMgr to show an ad and passes a tag chosen by global state: a main menu tag in the menu,
 * an empty string while loading, and the game-over tag in any other state.
 */
using UnityEngine;

public class BtnWatchAd : SimpleEventHandler {
	
	void Awake () {
	}

	
	public override void onEvent(SimpleGUIElement elem) {
		string tagPrefix = null;
		
		if (MyGameMgr.globalState == MyGameMgr.GlobalState.MENU) {	//in the menu
			if (MainMenuInit.instance.hasSaves) {
				tagPrefix = MyGameMgr.TAG_GUI_MAIN_MENU;
			}
			else {
				tagPrefix = MyGameMgr.TAG_GUI_MAIN_MENU_SIMPLE;
			}
		}
		else if (MyGameMgr.globalState == MyGameMgr.GlobalState.LOADING) {	//loading
			tagPrefix = string.Empty;
		}
		else {	//in game, game over
			tagPrefix = MyGameMgr.TAG_GUI_GAME_OVER;
		}
				
		
		AdMgr.instance.showAd(tagPrefix);
	}
}
