/*
 * Applies the chosen options through the game manager, then returns to the right menu. That is the
 * in-game menu tabs while playing; otherwise it is the full main menu when saves exist, or the
 * simple one when they do not. When the element is shown, it waits a frame and then, for a
 * TEGRA_LEVEL of 4 or more, fills and shows a graphics info line. Levels below 4 leave that line
 * untouched.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class BtnApplyOptions : SimpleEventHandler 
{
	public override void onEvent(SimpleGUIElement elem)
	{
		MyGameMgr.getInstance().applyOptions();

		if (MyGameMgr.globalState == MyGameMgr.GlobalState.PLAY)
		{
			SimpleGUI.instance.showOnlyElementsWithTags("GuiMenuTabs", "GuiGameMenu");
		}
		else
		{
			if (MainMenuInit.instance.hasSaves)
			{
				SimpleGUI.instance.showOnlyElementsWithTag("GuiMainMenu");
			}
			else
			{
				SimpleGUI.instance.showOnlyElementsWithTag("GuiMainMenuSimple");
			}
		}
	}

	public override void onShowElement(SimpleGUIElement elem)
	{
		StartCoroutine(doShowTegraQuality());
	}

	private IEnumerator doShowTegraQuality()
	{
		// need to do a delay, so we can get right display size
		yield return null;

		if (GameMgr.TEGRA_LEVEL >= 5)
		{
			MyGameMgr.getInstance().txtTegraInfo.setText("Game powered by NVIDIA Tegra K1/Tegra X1 for best graphics quality");
			MyGameMgr.getInstance().txtTegraInfo.show(false);
		}
		else if (GameMgr.TEGRA_LEVEL == 4)
		{
			MyGameMgr.getInstance().txtTegraInfo.setText("Game powered by NVIDIA Tegra 4 for great graphics quality");
			MyGameMgr.getInstance().txtTegraInfo.show(false);
		}
	}
}
