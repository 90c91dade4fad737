using UnityEngine;

[AddComponentMenu("SimpleGUI/SlicedQuad")]
public class SlicedQuad : SimpleQuad
{
	public float borderSlicePercent;

	public SlicedQuad() : base()
	{
		this.borderSlicePercent = 0.04f;
	}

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
		this.allocateQuads(3);
		Vector2 vector = new Vector2(-0.5f, -0.5f);
		Vector2 vector2 = new Vector2(-0.5f, 0.5f);
		Vector2 vector3 = new Vector2(0.5f, 0.5f);
		Vector2 vector4 = new Vector2(this.borderSlicePercent, this.borderSlicePercent);
		Vector2 a = this.uvLL + this.uvSize;
		Vector2 vector5 = new Vector2(this.uvLL.x, a.y);
		this.addQuad(this.uvLL, this.uvLL + vector4, vector, vector + vector4);
		this.addQuad(new Vector2(this.uvLL.x, this.uvLL.y + this.borderSlicePercent), new Vector2(vector5.x + this.borderSlicePercent, vector5.y - this.borderSlicePercent), new Vector2(vector.x, vector.y + this.borderSlicePercent), new Vector2(vector2.x + this.borderSlicePercent, vector2.y - this.borderSlicePercent));
		this.addQuad(new Vector2(this.uvLL.x + this.borderSlicePercent, this.uvLL.y + this.borderSlicePercent), new Vector2(a.x - this.borderSlicePercent, a.y - this.borderSlicePercent), new Vector2(vector.x + this.borderSlicePercent, vector.y + this.borderSlicePercent), new Vector2(vector3.x - this.borderSlicePercent, vector3.y - this.borderSlicePercent));
		this.updateMesh();
		this.updatePosition();
	}

	public override void calcScreenRect()
	{
		this.screenLL = this.myCam.WorldToScreenPoint(this.myTransform.TransformPoint(this.myVertices[0]));
		this.screenUR = this.myCam.WorldToScreenPoint(this.myTransform.TransformPoint(this.myVertices[2]));
		this.r.Set(this.screenLL.x, this.screenLL.y, this.screenUR.x - this.screenLL.x, this.screenUR.y - this.screenLL.y);
	}
}
