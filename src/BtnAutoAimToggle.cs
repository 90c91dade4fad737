/*
 * Toggles auto-aim starting from its stored preference, which defaults to on, writes it back and
 * labels the element On or Off. On show, the label uses only the in-memory value, without reading
 * preferences.
 */
using UnityEngine;


public class BtnAutoAimToggle : SimpleEventHandler 
{
	public override void onEvent(SimpleGUIElement elem)
	{
		MyGameMgr.optionAutoAim = GameUtil.convertIntToBool(PlayerPrefs.GetInt(MyGameMgr.OPTION_AUTO_AIM, 1));
		MyGameMgr.optionAutoAim = !MyGameMgr.optionAutoAim;
		PlayerPrefs.SetInt(MyGameMgr.OPTION_AUTO_AIM, GameUtil.convertBoolToInt(MyGameMgr.optionAutoAim));

		updateLabel(elem);
	}

	public override void onShowElement(SimpleGUIElement elem)
	{
		updateLabel(elem);
	}

	protected void updateLabel(SimpleGUIElement elem)
	{
		if (MyGameMgr.optionAutoAim)
		{
			elem.setLabelText("On");
		}
		else
		{
			elem.setLabelText("Off");
		}
	}
}
