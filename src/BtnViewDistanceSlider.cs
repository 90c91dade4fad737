/*
 * Binds a slider to the stored view-distance option. On show it loads the saved value or the game
 * manager's default, and each slider change writes the value back.
 */
using UnityEngine;

public class BtnViewDistanceSlider : SimpleEventHandler {
	
	void Start () {
		
	}
	
	public override void onEvent(SimpleGUIElement elem) {
		updateViewDistance(elem.elemFloat);
	}

	public override void onShowElement(SimpleGUIElement elem) {
		float fViewDistance = PlayerPrefs.GetFloat(MyGameMgr.OPTION_VIEW_DISTANCE, MyGameMgr.getViewDistanceDefault());
		SimpleSlider s = ((SimpleSlider)elem);
		s.updateSlider(fViewDistance);
	}
	
	public void updateViewDistance(float fSlider) {
		PlayerPrefs.SetFloat(MyGameMgr.OPTION_VIEW_DISTANCE, fSlider);
	}
}
