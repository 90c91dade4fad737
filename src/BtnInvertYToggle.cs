/*
 * Toggles inverted look starting from its stored preference, which defaults to off, saves it and
 * shows On or Off. On show, the label uses the in-memory value without reading preferences.
 */
using UnityEngine;


public class BtnInvertYToggle : SimpleEventHandler 
{
	public override void onEvent(SimpleGUIElement elem)
	{
		MyGameMgr.optionInvertY = GameUtil.convertIntToBool(PlayerPrefs.GetInt(MyGameMgr.OPTION_INVERTY, 0));
		MyGameMgr.optionInvertY = !MyGameMgr.optionInvertY;
		PlayerPrefs.SetInt(MyGameMgr.OPTION_INVERTY, GameUtil.convertBoolToInt(MyGameMgr.optionInvertY));

		updateLabel(elem);
	}

	public override void onShowElement(SimpleGUIElement elem)
	{
		updateLabel(elem);
	}

	protected void updateLabel(SimpleGUIElement elem)
	{
		if (MyGameMgr.optionInvertY)
		{
			elem.setLabelText("On");
		}
		else
		{
			elem.setLabelText("Off");
		}
	}
}
