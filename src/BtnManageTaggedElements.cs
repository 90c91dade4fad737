/*
 * On an event, shows only the GUI elements with the configured tags and, if setPauseState is set,
 * pauses or unpauses the game to match pauseState.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("SimpleGUI/BtnManageTaggedElements")]
public class BtnManageTaggedElements : SimpleEventHandler {
	public string[] tagsToShow;
	
	public bool setPauseState;
	public bool pauseState;
	
	/// <summary>
	/// Filled once in Awake from tagsToShow; onEvent does not see changes made to tagsToShow after
	/// that.
	/// </summary>
	protected List<string> tags = new List<string>();
	
	void Awake () {
		//convert to list
		for (int i=0; i < tagsToShow.Length; ++i) {
			tags.Add(tagsToShow[i]);
		}
	}
	
	public override void onEvent(SimpleGUIElement elem) {
		
		SimpleGUI.instance.showOnlyElementsWithTags(tags);
		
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
