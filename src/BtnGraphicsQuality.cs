/*
 * Steps the stored graphics quality through Standard, High and Superior, limited by TEGRA_LEVEL,
 * saves it and labels the element with the level's name.
 */
using UnityEngine;


public class BtnGraphicsQuality : SimpleEventHandler 
{
	public override void onEvent(SimpleGUIElement elem)
	{
		// Starts from the saved value, or the manager's default when none is saved, so each press
		// advances whatever was last stored.
		MyGameMgr.optionGraphicsQuality = PlayerPrefs.GetInt(MyGameMgr.OPTION_GRAPHICS_QUALITY, GameMgr.getDefaultGraphicsQuality());

		// Standard rises to High only when TEGRA_LEVEL is at least 4, and High to Superior only at
		// 5 or more; otherwise the value stays. At level 3 the button keeps showing Standard, and
		// Superior always wraps back to Standard.
		if (MyGameMgr.optionGraphicsQuality == GameMgr.STANDARD_QUALITY)
		{
			if (GameMgr.TEGRA_LEVEL >= 4)
			{
				MyGameMgr.optionGraphicsQuality = GameMgr.HIGH_QUALITY;
			}
		}
		else if (MyGameMgr.optionGraphicsQuality == GameMgr.HIGH_QUALITY)
		{
			if (GameMgr.TEGRA_LEVEL >= 5)
			{
				MyGameMgr.optionGraphicsQuality = GameMgr.SUPERIOR_QUALITY;
			}
		}
		else if (MyGameMgr.optionGraphicsQuality == GameMgr.SUPERIOR_QUALITY)
		{
			MyGameMgr.optionGraphicsQuality = GameMgr.STANDARD_QUALITY;
		}
		
		PlayerPrefs.SetInt(MyGameMgr.OPTION_GRAPHICS_QUALITY, MyGameMgr.optionGraphicsQuality);

		updateLabel(elem);
	}

	public override void onShowElement(SimpleGUIElement elem)
	{
		updateLabel(elem);
	}

	/// <summary>
	/// A value outside the three known levels leaves the label unchanged.
	/// </summary>
	protected void updateLabel(SimpleGUIElement elem)
	{
		if (MyGameMgr.optionGraphicsQuality == GameMgr.STANDARD_QUALITY)
		{
			elem.setLabelText("Standard");
		}
		else if (MyGameMgr.optionGraphicsQuality == GameMgr.HIGH_QUALITY)
		{
			elem.setLabelText("High");
		}
		else if (MyGameMgr.optionGraphicsQuality == GameMgr.SUPERIOR_QUALITY)
		{
			elem.setLabelText("Superior");
		}
	}
}
