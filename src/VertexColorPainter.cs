/*
 * Paints vertex colors onto this object's shared mesh inside a sphere of paintRadius around
 * lastMousePos. The selection methods move each vertex to world space and keep those within the
 * radius. modifyMeshVerts adds or subtracts strength from their RGB, or writes that color outright
 * when isFixedValue is set. The gizmo shows the brush and the selected vertices.
 */
using UnityEngine;
using System.Collections.Generic;

public class VertexColorPainter : MonoBehaviour {
	
	public bool isFixedValue = false;
	public Vector3 lastMousePos = new Vector3();
	public float paintRadius = 1f;
	public float strength = 0.05f;
	
	void Start () {
	
	}
	
	
	void OnDrawGizmosSelected(){
		
		if(!enabled)
		{
			return;
		}
		
		MeshFilter mf = GetComponent<MeshFilter>();
		if(mf == null)
		{
			return;
		}
		
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(lastMousePos,paintRadius);
		
		Gizmos.color = Color.red;
		Vector3[] v = getSelectedPositions();
		for(int i=0; i<v.Length; i++)
		{
			Gizmos.DrawWireSphere(v[i],0.4f);
		}
	}
	
	public void modifyMeshVerts(bool increase)
	{
		int[] indices = getSelectedIndices();
		
		Color tintColor= Color.white;
		if(increase)
		{
			// Alpha 0 leaves existing alpha unchanged when added; with strength 0.05, each call
			// raises every RGB channel by 0.05.
			tintColor = new Color(strength,strength,strength,0);
		}
		else
		{
			tintColor = new Color(-strength,-strength,-strength,0);
		}
		//if we're setting and not adding, set the painted color a to 1 so we always see it
		if(isFixedValue)
		{
			tintColor.a = 1;
		}
		MeshFilter mf = GetComponent<MeshFilter>();
		Color[] colors = mf.sharedMesh.colors;
		// A mesh without colors returns an empty array, so a fresh array of default colors is made
		// to match the vertex count.
		if(colors.Length != mf.sharedMesh.vertexCount)
		{
			colors = new Color[mf.sharedMesh.vertexCount];
		}
		for(int i=0; i<indices.Length; i++)
		{
			if(isFixedValue)
			{
				colors[indices[i]] = tintColor;
			}
			else
			{
				colors[indices[i]] += tintColor;
			}
		}
		
		// The shared mesh is changed, so every object that uses this mesh shows the paint.
		mf.sharedMesh.colors = colors;
	}
	
	protected Vector3[] getSelectedPositions()
	{
		Vector3[] verts = GetComponent<MeshFilter>().sharedMesh.vertices;
		
		//list of world positions of verts within the paintbrush sphere
		List<Vector3> list = new List<Vector3>();
		
		int j = verts.Length;
		for(int i=0; i<j; i++)
		{
			Vector3 v = transform.TransformPoint(verts[i]);
			
			if(Vector3.Distance(v,lastMousePos) <= paintRadius)
			{
				list.Add(v);
			}
		}
		
		return list.ToArray();
	}
	
	public int[] getSelectedIndices()
	{
		Vector3[] verts = GetComponent<MeshFilter>().sharedMesh.vertices;
		
		//list of indices of verts within the paintbrush sphere
		List<int> list = new List<int>();
		
		int j = verts.Length;
		for(int i=0; i<j; i++)
		{
			Vector3 v = transform.TransformPoint(verts[i]);
			
			if(Vector3.Distance(v,lastMousePos) <= paintRadius)
			{
				list.Add(i);
			}
		}
		
		return list.ToArray();
	}
}
