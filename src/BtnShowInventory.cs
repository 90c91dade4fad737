/*
 * Opens the inventory by showing only the configured tags, and can force the game paused or
 * unpaused. It does nothing while the player is in the wasteland_intro2 scene.
 */
using UnityEngine;

[AddComponentMenu("BtnShowInventory")]
public class BtnShowInventory : BtnManageTaggedElements {

	// Use this for initialization
	void Awake () {
		// Copies the inspector tags into the inherited tag list once, before any event reads it.
		for (int i=0; i < tagsToShow.Length; i++) {
			tags.Add(tagsToShow[i]);
		}
	}
	
	public override void onEvent(SimpleGUIElement elem) {
		if (GameActorPlayer.instance.currentScene == "wasteland_intro2") {
			return;
		}

		SimpleGUI.instance.showOnlyElementsWithTags(tags);

		// The pause state is changed only when it differs from the wanted state.
		if (setPauseState) {
			if (pauseState) {
				if (!GameMgr.instance.isGamePaused()) {
					GameMgr.instance.pauseGame();
				}
			}
			else {
				if (GameMgr.instance.isGamePaused()) {
					GameMgr.instance.unpauseGame();
				}
			}
		}
	}
}
