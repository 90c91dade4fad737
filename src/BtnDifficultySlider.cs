/*
 * Saves the slider value as the difficulty preference on every event. On show, it moves the slider
 * to the stored value, or 0.34 when none is saved; the element must be a SimpleSlider or the cast
 * throws.
 */
using UnityEngine;


public class BtnDifficultySlider : SimpleEventHandler 
{
	void Start()
	{

	}

	public override void onEvent(SimpleGUIElement elem)
	{
		updateDifficulty(elem.elemFloat);
	}

	public override void onShowElement(SimpleGUIElement elem)
	{
		float difficulty = PlayerPrefs.GetFloat(MyGameMgr.OPTION_DIFFICULTY, 0.34f);
		SimpleSlider slider = (SimpleSlider)elem;
		slider.updateSlider(difficulty);
	}

	public void updateDifficulty(float fSlider)
	{
		PlayerPrefs.SetFloat(MyGameMgr.OPTION_DIFFICULTY, fSlider);
	}
}
