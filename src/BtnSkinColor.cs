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
		int num = this.skinColorOptions.Length - 1;
		float num2 = 1f / (float)num;
		int num3 = (int)(fSlider / num2);
		int num4 = num3 + 1;
		if (num4 > num)
		{
			num4 = num;
		}
		float num5 = (float)num3 * num2;
		float num6 = (float)num4 * num2;
		float t = 1f;
		if (num3 == num4)
		{
			t = 1f;
		}
		else
		{
			t = (fSlider - num5) / (num6 - num5);
		}
		Color skinColor = Color.Lerp(this.skinColorOptions[num3], this.skinColorOptions[num4], t);
		GameActorPlayer.instance.setSkinColor(skinColor);
	}
}
