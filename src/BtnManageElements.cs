/*
 * On an event, shows every listed hidden element and hides every listed visible element, then, if
 * setPauseState is set, brings the game's pause state to match pauseState.
 */
using UnityEngine;

[AddComponentMenu("SimpleGUI/BtnManageElements")]
public class BtnManageElements : SimpleEventHandler {
	public SimpleGUIElement[] elementsToShow;
	public SimpleGUIElement[] elementsToHide;
	
	public bool setPauseState;
	public bool pauseState;
	
	void Start () {
	}
	
	public override void onEvent(SimpleGUIElement elem) {
		
		for (int i=0; i < elementsToShow.Length; ++i) {
			
			// The isEnabled checks skip elements already in the requested state, so repeated
			// events make no extra show or hide calls.
			if (!elementsToShow[i].isEnabled) {
				elementsToShow[i].show(false);
			}
		}
		for (int i=0; i < elementsToHide.Length; ++i) {
			
			if (elementsToHide[i].isEnabled) {
				elementsToHide[i].hide(false);
			}
		}
		
		// pause and unpause are called only when the current state differs from pauseState.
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
