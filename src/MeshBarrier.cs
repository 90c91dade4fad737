using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Allows editor positioning verts to form a barrier mesh.
/// </summary>
public class MeshBarrier : MonoBehaviour 
{
	public LayerMask layerMask;
	public Vector3 lastMousePos;
	public float groundDepth = 5;
	public float height = 20;
	public List<Vector3> listVerts = new List<Vector3>();
	
	void Start () 
	{
	
	}
	
	void OnDrawGizmosSelected()
	{
		if (!enabled)
			return;
		
		MeshFilter mf = GetComponent(typeof(MeshFilter)) as MeshFilter;
		
		if (mf == null)
			return; 
		
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(lastMousePos, 1.5f);
		
		Gizmos.color = Color.red;
		for (int i = 0; i < listVerts.Count; i++)
		{
			Gizmos.DrawWireSphere(listVerts[i] + transform.position, 1);
			
			if (i != 0)
				Gizmos.DrawLine(listVerts[i] + transform.position, listVerts[i-1] + transform.position);
		}
	}

	public void createBarrier()
	{
		Mesh mesh = new Mesh();
		mesh.name = "barrierMesh";
		List<int> tris = new List<int>();
		Vector3[] verts = new Vector3[listVerts.Count*2];
		
		for (int i = 0; i < listVerts.Count; i++)
		{
			// pairs of verts
			int ii = i*2;
			
			// verts first so we can find them too
			verts[ii] = (listVerts[i] + new Vector3(0, -groundDepth, 0));
			verts[ii+1] = (listVerts[i] + new Vector3(0, height, 0));
			
			// need tri for each quad face not each vert at 0 or 1
			if (i < listVerts.Count-1)
			{
				// tris
				tris.Add(ii+0);
				tris.Add(ii+1);
				tris.Add(ii+2);

				tris.Add(ii+1);
				tris.Add(ii+3);
				tris.Add(ii+2);
			}
		}

		// convert our tris to proper list and we should be done 
		int[] deTris = tris.ToArray();
		
		mesh.vertices = verts;
		mesh.triangles = deTris;
		
		// equip renderer and collision mesh
		MeshFilter renderer = GetComponent(typeof(MeshFilter)) as MeshFilter;
		MeshCollider collider = GetComponent(typeof(MeshCollider)) as MeshCollider;
		renderer.sharedMesh = mesh;
		collider.sharedMesh = mesh;
	}
	
	public void addVert(Vector3 pos)
	{
		Vector3 v = pos - transform.position;
		listVerts.Add(v);
	}
	
	public void removeVert()
	{
		if (listVerts.Count > 0)
			listVerts.RemoveAt(listVerts.Count-1);
	}
	
	public void removeFirstVert()
	{
		if (listVerts.Count > 0)
			listVerts.RemoveAt(0);
	}
	
	/// <summary>
	/// Clears the mesh and the vert list.
	/// </summary>
	public void clear()
	{
		Mesh mesh = new Mesh();
		mesh.name = "barrierMesh";

		// equip renderer and collision mesh
		MeshFilter renderer = GetComponent(typeof(MeshFilter)) as MeshFilter;
		renderer.sharedMesh = mesh;
		MeshCollider collider = GetComponent(typeof(MeshCollider)) as MeshCollider;
		collider.sharedMesh = mesh;
		
		listVerts.Clear();
	}
}
