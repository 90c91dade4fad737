/*
 * Flips each listed element based on its own isEnabled, showing hidden ones and hiding visible
 * ones, then can set the game's pause state.
 */
using UnityEngine;

[AddComponentMenu("SimpleGUI/BtnToggleElements")]
//Toggles button based on same inst var, whether elements are hidden or shown
public class BtnToggleElements : SimpleEventHandler {
	public SimpleGUIElement[] elements;
	public bool setPauseState;
	public bool pauseState;
	
	void Start () {
	}
	
	public override void onEvent(SimpleGUIElement elem) {
		
		for (int i=0; i < elements.Length; ++i) {
			
			if (!elements[i].isEnabled) {
				elements[i].show(false);
			}
			else {
				elements[i].hide(false);
			}
		}
		
		// The pause state is set to pauseState, not toggled, on every event.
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
