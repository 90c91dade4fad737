/*
 * Stores weighted vertex indices of a target mesh and, during play, pushes those vertices along a
 * direction scaled by currentMod. A MeshModMgr hands each modifier the same copy of the base
 * vertices through modifyMeshVerts, so all the offsets add up. In the editor, lastMousePos and
 * placeRadius pick the vertices near a point. onAddSelection and onRemoveSelection then add those
 * vertices to vertexInfo or drop them, and gizmos draw the picked and stored vertices.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One affected vertex: its index into targetMesh's vertex array, a weight that multiplies the
/// offset, and the direction used when useTransformForModDir is false.
/// </summary>
[System.Serializable]
public class VertexInfo
{
	public int index;
	public float weight;
	public Vector3 modDir;
}

/// <summary>
/// Mesh modifier.  No owner manager.  Used with MeshMod Manager to apply to it's targeted mesh
/// </summary>
public class MeshModifier : MonoBehaviour 
{
	// properties always set to all objects
	public string modId = "Unknown";
	
	// properties set one shot to all objects
	public float placeRadius = 0.01f;
	
	// play time properties
	public float currentMod = 0;
	/// <summary>
	/// Converts currentMod into mesh units. For example, currentMod 50 with weight 1 moves a vertex
	/// 50 * 0.0001 = 0.005 along its direction.
	/// </summary>
	public float worldScaleFactor = 0.0001f;
	/// <summary>
	/// When true, every stored vertex moves along this component's forward axis, converted into the
	/// manager's local space, and each vertex's own modDir is ignored.
	/// </summary>
	public bool useTransformForModDir = false;
	
	// serialized data
	public MeshFilter targetMesh;
	public Vector3 lastMousePos;
	public List<VertexInfo> vertexInfo;
	
	// references
	protected MeshModMgr meshModMgr;

	void Start () 
	{
	
	}
	
	void OnDrawGizmosSelected()
	{
		if (!enabled)
			return;
		
		if (targetMesh == null)
			return; 
		
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(lastMousePos, placeRadius);
		
		Gizmos.color = Color.green;
		foreach(VertexInfo info in vertexInfo)
		{
			// sphere at vertex
			Vector3 pos = targetMesh.transform.TransformPoint(targetMesh.sharedMesh.vertices[info.index]);
			// The sphere's radius grows with the vertex weight. A weight of 1 draws a sphere of
			// radius 0.004.
			Gizmos.DrawWireSphere(pos, info.weight*0.004f);
			
			// line along the mod direction
			Vector3 dir = info.modDir;
			Gizmos.DrawRay(pos, dir * worldScaleFactor);
		}
		
		Gizmos.color = Color.red;
		Vector3[] verts = getSelectedPositions();
		for (int i = 0; i < verts.Length; i++)
		{
			// red dot at vertex
			Gizmos.DrawWireSphere(verts[i], 0.002f);
		}
	}
	
	public void setMeshModMgr(MeshModMgr modMgr)
	{
		meshModMgr = modMgr;
	}
	
	/// <summary>
	/// Does nothing until MeshModMgr.Awake has registered this modifier through setMeshModMgr.
	/// </summary>
	public void recalcMesh()
	{
		// editor hack to debug while changing the float
		if (meshModMgr != null)
			meshModMgr.recalcMesh();
	}
	
	/// <summary>
	/// Adds into the caller's array in place, so the offsets of several modifiers stack. Each
	/// offset is direction * currentMod * worldScaleFactor * weight. Outside play mode the array is
	/// left unchanged.
	/// </summary>
	public void modifyMeshVerts(Vector3[] verts)
	{
		if (!Application.isPlaying)
			return;

		// modify those verts
		foreach(VertexInfo info in vertexInfo)
		{
			if (useTransformForModDir)
				verts[info.index] += meshModMgr.transform.InverseTransformDirection(transform.forward) * currentMod * worldScaleFactor * info.weight;
			else
				verts[info.index] += info.modDir.normalized * currentMod * worldScaleFactor * info.weight;
		}		
	}
	
	public void onAddSelection()
	{
		int[] indices = getSelectedIndices();
		
		for (int i = 0; i < indices.Length; i++)
		{
			addVertex(indices[i], 1);
		}
	}
	
	public void onRemoveSelection()
	{
		int[] indices = getSelectedIndices();
		
		for (int i = 0; i < indices.Length; i++)
		{
			removeVertex(indices[i]);
		}
	}
	
	protected Vector3[] getSelectedPositions()
	{
		Vector3[] verts = targetMesh.sharedMesh.vertices;
		List<Vector3> listSelectedVerts = new List<Vector3>();
		
		for (int i = 0; i < verts.Length; i++)
		{
			Vector3 pos = targetMesh.transform.TransformPoint(verts[i]);
			
			if (Vector3.Distance(pos, lastMousePos) <= placeRadius)
			{
				listSelectedVerts.Add(pos);
			}
		}

		return listSelectedVerts.ToArray();
	}
	
	public bool hasVertexInfo(int index)
	{
		if (getVertexInfo(index) == null)
			return false;
		
		return true;
	}
	
	public VertexInfo getVertexInfo(int index)
	{
		foreach(VertexInfo info in vertexInfo)
		{
			if (info.index == index)
				return info;
		}
		
		return null;
	}
	
	public void addVertex(int index, float weight)
	{
		// An index that is already stored is ignored, so adding it again keeps its first weight.
		// The default direction is the vertex's local position normalized, pointing away from the
		// mesh origin. A vertex at the origin gets a zero direction and never moves unless
		// useTransformForModDir is set.
		if (!hasVertexInfo(index))
		{
			VertexInfo info = new VertexInfo();
			info.index = index;
			info.weight = weight;
			info.modDir = targetMesh.sharedMesh.vertices[index];
			info.modDir.Normalize();
			
			vertexInfo.Add(info);
		}
	}
	
	public void removeVertex(int index)
	{
		VertexInfo info = getVertexInfo(index);
		
		if (info != null)
			vertexInfo.Remove(info);
	}
	
	/// <summary>
	/// Returns vertex indexes of those verts located at the last raycasted position.
	/// </summary>
	public int[] getSelectedIndices()
	{
		// Compares the world-space position of every vertex with lastMousePos. A vertex exactly
		// placeRadius away counts as selected.
		Vector3[] verts = targetMesh.sharedMesh.vertices;
		List<int> listSelectedVerts = new List<int>();
		
		for (int i = 0; i < verts.Length; i++)
		{
			Vector3 pos = targetMesh.transform.TransformPoint(verts[i]);
			
			if (Vector3.Distance(pos, lastMousePos) <= placeRadius)
			{
				listSelectedVerts.Add(i);
			}
		}
		
		return listSelectedVerts.ToArray();
	}
}
