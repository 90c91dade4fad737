/*
 * Flips the attack style between button and swipe, starting from the stored preference rather than
 * the in-memory value, and saves it. It labels the element from ATTACK_STYLE_DESC indexed by the
 * style, so the style values must be valid indices into that array.
 */
using UnityEngine;


public class BtnAttackStyle : SimpleEventHandler 
{
	public override void onEvent(SimpleGUIElement elem)
	{
		MyGameMgr.ATTACK_STYLE = PlayerPrefs.GetInt(MyGameMgr.OPTION_ATTACK_STYLE, MyGameMgr.ATTACK_STYLE_BUTTON);

		if (MyGameMgr.ATTACK_STYLE == MyGameMgr.ATTACK_STYLE_BUTTON)
		{
			MyGameMgr.ATTACK_STYLE = MyGameMgr.ATTACK_STYLE_SWIPE;
		}
		else
		{
			MyGameMgr.ATTACK_STYLE = MyGameMgr.ATTACK_STYLE_BUTTON;
		}

		PlayerPrefs.SetInt(MyGameMgr.OPTION_ATTACK_STYLE, MyGameMgr.ATTACK_STYLE);


		updateLabel(elem);
	}

	public override void onShowElement(SimpleGUIElement elem)
	{
		updateLabel(elem);
	}

	protected void updateLabel(SimpleGUIElement elem)
	{
		elem.setLabelText(MyGameMgr.ATTACK_STYLE_DESC[MyGameMgr.ATTACK_STYLE]);
	}

}
