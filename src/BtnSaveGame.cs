/*
 * Saves the game into the active slot, then shows a confirmation message.
 */
using UnityEngine;

public class BtnSaveGame : SimpleEventHandler {

	public override void onEvent(SimpleGUIElement elem) {
		GameState.saveGame(GameConfig.activeSlotIndex);
		MyGameMgr.getInstance().showMessage("Game Saved");
	}
}
