/*
 * Blends neighbouring entries of skinColorOptions by slider position and applies the resulting
 * color to the player, both on each slider event and when the slider is shown.
 */
using UnityEngine;

public class BtnSkinColor : SimpleEventHandler
{
	public Color[] skinColorOptions;

	public override void onEvent(SimpleGUIElement elem)
	{
		this.updateSkinColor(elem.elemFloat);
	}

	public override void onShowElement(SimpleGUIElement elem)
	{
		MonoBehaviour.print("******************OnShow skin color slider:");
		this.updateSkinColor(elem.elemFloat);
	}

	public void updateSkinColor(float fSlider)
	{
		int lastIndex = this.skinColorOptions.Length - 1;
		// Colors sit evenly along the slider: five colors give step 0.25, so 0.6 picks indices 2
		// and 3, with t = (0.6 - 0.5) / 0.25 = 0.4.
		float step = 1f / lastIndex;
		int lowerIndex = (int)(fSlider / step);
		int upperIndex = lowerIndex + 1;
		// A slider value of 1 puts both indices on the last color, so t stays 1.
		if (upperIndex > lastIndex)
		{
			upperIndex = lastIndex;
		}
		float lowerPos = lowerIndex * step;
		float upperPos = upperIndex * step;
		float t = 1f;
		if (lowerIndex == upperIndex)
		{
			t = 1f;
		}
		else
		{
			t = (fSlider - lowerPos) / (upperPos - lowerPos);
		}
		Color skinColor = Color.Lerp(this.skinColorOptions[lowerIndex], this.skinColorOptions[upperIndex], t);
		GameActorPlayer.instance.setSkinColor(skinColor);
	}
}
