/*
 * Maps icon ids to cells of a grid in iconMaterial's texture and applies each cell's UVs to a
 * SimpleGUIMesh. Cells are square, each side being the width divided by iconsPerRow. Awake must
 * run first to measure the texture.
 */
using UnityEngine;

public class IconConfigMgr : MonoBehaviour {
	
	public Material iconMaterial;
	public int iconsPerRow = 8;
	
	protected int imageWidth;
	protected int imageHeight;
	protected int iconSizePixels;
	protected float uvSize;
	
	void Awake () {
		imageWidth = iconMaterial.mainTexture.width;
		imageHeight = iconMaterial.mainTexture.height;
		iconSizePixels = imageWidth / iconsPerRow;
		uvSize = (1.0f * iconSizePixels)/imageWidth;
	}
	
	public void configure (SimpleGUIMesh elem, int iconId) {
		elem.uvLL = calcUV(iconId);
		elem.uvSize = new Vector2(uvSize, (1.0f * iconSizePixels)/imageHeight);
		elem.updateUVs(elem.uvLL, elem.uvLL + elem.uvSize);
		elem.updateMesh();
	}
	
	
	/// <summary>
	/// Example: with 8 per row, id 10 is row 1, column 2, so u = 2 * uvSize and rows count up from
	/// v = 0.
	/// </summary>
	protected Vector2 calcUV(int index) {
		var row = index / iconsPerRow;
		var col = index % iconsPerRow;
		return new Vector2(col * uvSize, row * ((1.0f * iconSizePixels)/imageHeight));
	}
}
