/*
 * Builds a bordered quad mesh from three sub-quads of a unit square: the lower-left corner, the
 * left edge strip and the center, each mapped to the matching UV region. borderSlicePercent is
 * used as the same absolute offset in UV space and in the -0.5 to 0.5 position space.
 */
using UnityEngine;

[AddComponentMenu("SimpleGUI/SlicedQuad")]
public class SlicedQuad : SimpleQuad
{
	public float borderSlicePercent;

	public SlicedQuad() : base()
	{
		this.borderSlicePercent = 0.04f;
	}

	/// <summary>
	/// Sets up the transform and camera itself instead of calling base.init, then builds the mesh
	/// and registers with SimpleGUI.
	/// </summary>
	public override void init()
	{
		this.myTransform = this.transform;
		this.myCam = SimpleGUI.instance.getCamera();
		this.createSlicedQuad();
		SimpleGUI.instance.addElement(this, false);
	}

	public void createSlicedQuad()
	{
		this.createMesh();
		// With the default 0.04, the corner spans -0.5 to -0.46 and the center -0.46 to 0.46. The
		// UVs are inset by 0.04 from uvLL and from the upper-right UV.
		this.allocateQuads(3);
		Vector2 posLL = new Vector2(-0.5f, -0.5f);
		Vector2 posUL = new Vector2(-0.5f, 0.5f);
		Vector2 posUR = new Vector2(0.5f, 0.5f);
		Vector2 border = new Vector2(this.borderSlicePercent, this.borderSlicePercent);
		Vector2 uvUR = this.uvLL + this.uvSize;
		Vector2 uvUL = new Vector2(this.uvLL.x, uvUR.y);
		this.addQuad(this.uvLL, this.uvLL + border, posLL, posLL + border);
		this.addQuad(new Vector2(this.uvLL.x, this.uvLL.y + this.borderSlicePercent), new Vector2(uvUL.x + this.borderSlicePercent, uvUL.y - this.borderSlicePercent), new Vector2(posLL.x, posLL.y + this.borderSlicePercent), new Vector2(posUL.x + this.borderSlicePercent, posUL.y - this.borderSlicePercent));
		this.addQuad(new Vector2(this.uvLL.x + this.borderSlicePercent, this.uvLL.y + this.borderSlicePercent), new Vector2(uvUR.x - this.borderSlicePercent, uvUR.y - this.borderSlicePercent), new Vector2(posLL.x + this.borderSlicePercent, posLL.y + this.borderSlicePercent), new Vector2(posUR.x - this.borderSlicePercent, posUR.y - this.borderSlicePercent));
		this.updateMesh();
		this.updatePosition();
	}

	public override void calcScreenRect()
	{
		// Projects mesh vertices 0 and 2 through the transform and myCam to get the lower-left and
		// upper-right screen corners.
		this.screenLL = this.myCam.WorldToScreenPoint(this.myTransform.TransformPoint(this.myVertices[0]));
		this.screenUR = this.myCam.WorldToScreenPoint(this.myTransform.TransformPoint(this.myVertices[2]));
		this.r.Set(this.screenLL.x, this.screenLL.y, this.screenUR.x - this.screenLL.x, this.screenUR.y - this.screenLL.y);
	}
}
