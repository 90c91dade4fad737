/*
 * Sizes a GUITexture bar to the progress fraction of its full width, left-aligned with the full
 * bar and clamped only above. For example, progress 0.5 with relWidth 0.4 on a 1000-pixel-wide
 * screen draws 200 of 400 pixels.
 */
using UnityEngine;

public class ProgressBarGuiTexture : GuiTextureRelative
{
	public float currentProgress;


	private void OnEnable()
	{
	}

	public void setProgress(float f)
	{
		this.currentProgress = f;
		this.updateDimensions();
	}

	public override void updateDimensions()
	{
		Rect pixelRect = this.GetComponent<GUITexture>().pixelInset;
		
		pixelRect.height = Screen.height * this.relHeight;
		
		float maxWidth = Screen.width * this.relWidth;
		pixelRect.width = currentProgress * maxWidth;
		if (pixelRect.width > maxWidth) {
			pixelRect.width = maxWidth;
		}

        Vector2 centerPoint = new Vector2((relPos.x - 0.5f) * Screen.width, (relPos.y) * Screen.height);

		pixelRect.x = centerPoint.x - (maxWidth * 0.5f);
		pixelRect.y = centerPoint.y - (pixelRect.height * 0.5f);

		this.GetComponent<GUITexture>().pixelInset = pixelRect;
	}
	
}
