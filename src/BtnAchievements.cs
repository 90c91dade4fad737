/*
 * Opens the platform achievements screen through Unity's Social API when the button fires.
 */
using UnityEngine;


public class BtnAchievements : SimpleEventHandler 
{
	public override void onEvent(SimpleGUIElement elem)
	{
		Social.ShowAchievementsUI();
	}
}
