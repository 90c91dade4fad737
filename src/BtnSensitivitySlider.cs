/*
 * Keeps a slider and the stored look-sensitivity option in step. Showing the slider loads the
 * saved value, defaulting to 0.6, and each slider change writes the new value back.
 */
using UnityEngine;

public class BtnSensitivitySlider : SimpleEventHandler {

	void Start () {

	}

	public override void onEvent(SimpleGUIElement elem) {
		updateSensitivity(elem.elemFloat);
	}

	public override void onShowElement(SimpleGUIElement elem) {
		float fSensitivity = PlayerPrefs.GetFloat(MyGameMgr.OPTION_SENSITIVITY, .6f);
		SimpleSlider s = ((SimpleSlider)elem);
		s.updateSlider(fSensitivity);
	}
	
	public void updateSensitivity(float fSlider) {
		PlayerPrefs.SetFloat(MyGameMgr.OPTION_SENSITIVITY, fSlider);
	}
}
