/*
 * Enlarges a GUITexture's pixel inset by a whole-number multiplier and centers it on its anchor.
 */
using UnityEngine;

public class DynamicGuiTexture : MonoBehaviour
{
	public float screenFactor = 1f;
	
	void Start () {
		configure(GetComponent<GUITexture>(), screenFactor);
	}
	
	public static void configure (GUITexture tex, float fScale) {
		var inset = tex.pixelInset;
		var multiplier = getTexSizeMultiplier(tex, fScale);
		inset.width = multiplier * inset.width;
		inset.height = multiplier * inset.height;
		inset.x = -inset.width * 0.5f;
		inset.y = -inset.height * 0.5f;
		
	    tex.pixelInset = inset;   
	}
	
	protected static int getTexSizeMultiplier(GUITexture tex, float fScale) {
		
		var running = true;
		var m = 1;
		
		// Example: a 256-wide texture on a 1000-wide screen with fScale 1 gives m = 4, since 768
		// falls short and 1024 reaches it.
		while (running) {
			if ((m * tex.texture.width) >= (Screen.width * fScale)) {
				running = false;
			}
			else {
				++m;
			}
		}
		
		return m;
	}
}
