/*
 * Serialized per-mesh data for a quadtree leaf, written and read in one fixed order: position,
 * vertices, UVs, submesh count, material indexes, then one triangle array per submesh.
 */
using System.Collections.Generic;
using UnityEngine;

public class NodeMeshInfo
{
	public Vector3 pos;
	public Vector3[] vertices;
	public Vector2[] uv;
	public int numSubmeshes = 0;
	public int[] materialIndexes;
	public List<int[]> listTriangleSets = new List<int[]>();
	
	/////////////////////////////////////////////////////////////
	public void saveToStream(FileWriteStream st)
	{
		st.writeVector3 (pos);
		st.writeVector3Array (vertices);
		st.writeVector2Array (uv);
		st.writeInt (numSubmeshes);
		st.writeIntArray (materialIndexes);
		// listTriangleSets needs at least numSubmeshes entries here; loading reads exactly
		// numSubmeshes arrays back.
		for (int i = 0; i < numSubmeshes; i++) {
			st.writeIntArray (listTriangleSets[i]);
		}
	}
	
	/////////////////////////////////////////////////////////////
	public void loadFromStream(FileReadStream st)
	{
		pos = st.readVector3 ();
		vertices = st.readVector3Array ();
		uv = st.readVector2Array ();
		numSubmeshes = st.readInt ();
		materialIndexes = st.readIntArray ();
		listTriangleSets = new List<int[]> ();
		for (int i = 0; i < numSubmeshes; i++) {
			listTriangleSets.Add (st.readIntArray());
		}
	}
}
