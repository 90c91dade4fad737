/*
 * Sizes a GUITexture's pixel inset as fractions of the screen size and centers it at relPos.
 */
using UnityEngine;

public class GuiTextureRelative : MonoBehaviour
{
	public Vector2 relPos;
	public float relHeight = 0.04f;
	public float relWidth = 0.6f;
	
	void Start () {
		updateDimensions();
	}

	public virtual void updateDimensions () {
		var inset = GetComponent<GUITexture>().pixelInset;
		
		inset.height = Screen.height * relHeight;
		inset.width = Screen.width * relWidth;
		inset.x = -inset.width * 0.5f;
		inset.y = -inset.height * 0.5f;
		
		// Example: on a 1000x500 screen with relPos (0.75, 0.2), the inset is centered 250 pixels
		// right of and 100 pixels above the anchor.
		var relPos2 = new Vector2((relPos.x-0.5f) * Screen.width, relPos.y * Screen.height);
		inset.x = relPos2.x - inset.width * 0.5f;
		inset.y = relPos2.y - inset.height * 0.5f;
		
		GetComponent<GUITexture>().pixelInset = inset;
	}
}
