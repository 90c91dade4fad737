/*
 * Base of the quad-built GUI elements (SimpleQuad, SlicedQuad, every button): it owns the MeshFilter and
 * MeshRenderer drawn with material mat, holds the vertex and uv arrays that derived classes fill quad by quad
 * (allocateQuads, then addQuad with vertices lower-left, upper-left, upper-right, lower-right, so myVertices[0]
 * and myVertices[2] are the corners calcScreenRect projects for hit-testing), and pushes them with one vertex
 * colour to the mesh in updateMesh. size is in world units at the GUI plane (SimpleQuad turns a screen-relative
 * size into world units); uvLL/uvSize is the texture rectangle, uv2LL an alternate one (GUIEffectBasic swaps to
 * it). The renderer is shown and hidden with the element.
 */
using UnityEngine;

[AddComponentMenu("SimpleGUI/SimpleGUIMesh")]
public class SimpleGUIMesh : SimpleGUIElement
{
	public Material mat;
	public Vector2 size;
	public bool sizeIsScreenRel = false;
	public Vector2 uvLL = Vector2.zero;
	public Vector2 uvSize = Vector2.one;
	public Vector2 uv2LL = Vector2.zero;
	public Color color = Color.white;

	protected MeshFilter meshFilter;
	protected MeshRenderer meshRenderer;
	protected Mesh myMesh;
	protected Vector3[] myVertices = new Vector3[0];
	protected Vector2[] myUv = new Vector2[0];
	protected Color[] myColors = new Color[0];
	protected int[] myTriangles = new int[0];
	protected int quadCount;

	public MeshRenderer getMeshRenderer()
	{
		return meshRenderer;
	}

	// a quad given no size is one world unit square
	protected void initMeshSize()
	{
		if (size == Vector2.zero)
		{
			size = Vector2.one;
		}
	}

	protected void createMesh()
	{
		meshFilter = (MeshFilter)gameObject.GetComponent(typeof(MeshFilter));
		if (meshFilter == null)
		{
			meshFilter = (MeshFilter)gameObject.AddComponent(typeof(MeshFilter));
		}
		meshRenderer = (MeshRenderer)gameObject.GetComponent(typeof(MeshRenderer));
		if (meshRenderer == null)
		{
			meshRenderer = (MeshRenderer)gameObject.AddComponent(typeof(MeshRenderer));
		}
		if (mat != null)
		{
			meshRenderer.sharedMaterial = mat;
		}
		myMesh = new Mesh();
		meshFilter.mesh = myMesh;
	}

	protected void allocateQuads(int count)
	{
		if (myVertices.Length != count * 4)
		{
			myVertices = new Vector3[count * 4];
			myUv = new Vector2[count * 4];
			myColors = new Color[count * 4];
			myTriangles = new int[count * 6];
		}
		quadCount = 0;
	}

	protected void addQuad(Vector2 uvLowerLeft, Vector2 uvUpperRight, Vector2 posLowerLeft, Vector2 posUpperRight)
	{
		int v = quadCount * 4;
		int t = quadCount * 6;

		myVertices[v] = new Vector3(posLowerLeft.x, posLowerLeft.y, 0f);
		myVertices[v + 1] = new Vector3(posLowerLeft.x, posUpperRight.y, 0f);
		myVertices[v + 2] = new Vector3(posUpperRight.x, posUpperRight.y, 0f);
		myVertices[v + 3] = new Vector3(posUpperRight.x, posLowerLeft.y, 0f);

		setQuadUVs(v, uvLowerLeft, uvUpperRight);

		myTriangles[t] = v;
		myTriangles[t + 1] = v + 1;
		myTriangles[t + 2] = v + 2;
		myTriangles[t + 3] = v;
		myTriangles[t + 4] = v + 2;
		myTriangles[t + 5] = v + 3;

		quadCount++;
	}

	// the uvs of the quad whose first vertex is v, in addQuad's vertex order
	protected void setQuadUVs(int v, Vector2 uvLowerLeft, Vector2 uvUpperRight)
	{
		myUv[v] = new Vector2(uvLowerLeft.x, uvLowerLeft.y);
		myUv[v + 1] = new Vector2(uvLowerLeft.x, uvUpperRight.y);
		myUv[v + 2] = new Vector2(uvUpperRight.x, uvUpperRight.y);
		myUv[v + 3] = new Vector2(uvUpperRight.x, uvLowerLeft.y);
	}

	public virtual void updateUVs(Vector2 lowerLeftUV, Vector2 upperRightUV)
	{
		for (int i = 0; i < quadCount; i++)
		{
			setQuadUVs(i * 4, lowerLeftUV, upperRightUV);
		}
	}

	public void setColor(Color c)
	{
		color = c;
	}

	public void updateMesh()
	{
		for (int i = 0; i < myColors.Length; i++)
		{
			myColors[i] = color;
		}
		myMesh.Clear();
		myMesh.vertices = myVertices;
		myMesh.uv = myUv;
		myMesh.colors = myColors;
		myMesh.triangles = myTriangles;
		myMesh.RecalculateBounds();
	}

	public override void onShow()
	{
		meshRenderer.enabled = true;
		calcScreenRect();
	}

	public override void onHide()
	{
		meshRenderer.enabled = false;
	}

	public override Vector2 getWorldSize()
	{
		return size;
	}

	public override Bounds getWorldBounds()
	{
		return meshRenderer.bounds;
	}
}
