/*
 * Builds, saves, loads and queries a quadtree of meshes laid out on the X/Z plane. build runs
 * createRoot over all objects, inserts each one through the root's prepareStructure, then packs
 * the leaves and gathers stats. htBuild maps node names to their object lists only during that
 * build. Loading reads the tree depth-first from a Resources asset. traverse stores the query
 * center and radius in activePos and activeRadius, which the nodes read while deciding whether
 * they are in range.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

////////////////////////////////////////////////////////////////
public class MeshTree
{
	public MeshTreeNode root;
	public MeshTreeNodeStats stats;
	
	public List<Material> listMaterials;
	public List<Mesh> listMeshes;

	private Hashtable htBuild;
	
	public int meshCount;
	public int nodeCount;
	
	public Vector2 activePos;
	public float activeRadius;
	
	public MeshTree()
	{
		listMaterials = new List<Material>();
		listMeshes = new List<Mesh>();
	}

	/////////////////////////////////////////////////////////////
	public void traverse(MeshTreeStreamHandler handler, Vector3 pos, float searchRadius)
	{
		// The query runs in 2D: world z becomes the y of activePos.
		activePos.x = pos.x;
		activePos.y = pos.z;
		activeRadius = searchRadius;
		
		// Reset per query, so the counter reflects only this traversal's distance tests.
		MeshTreeNode.queryDistanceCalcs = 0;
		
		root.traverse (this, handler);
	}
	
	/////////////////////////////////////////////////////////////
	public void build(int meshesPerNode, List<GameObject> objList)
	{
		htBuild = new Hashtable ();
		
		createRoot (objList);
		
		foreach(GameObject gameObject in objList)
			processMesh(gameObject, meshesPerNode);
		
		finishBuild ();
	}

	/////////////////////////////////////////////////////////////
	private void createRoot(List<GameObject> objList) {
		log("createRoot root");
		
		// Needs a non-empty list whose objects each have a renderer; the box starts at the first
		// center and grows to cover all of them.
		Bounds bbox = new Bounds(objList[0].GetComponent<Renderer>().bounds.center, Vector3.one);
		foreach(GameObject gameObject in objList)
		{
			MeshRenderer mr = (MeshRenderer) gameObject.GetComponent(typeof(MeshRenderer));
			bbox.Encapsulate (mr.bounds);
		}
		
		Vector3 min = bbox.min;
		Vector3 max = bbox.max;
		// Squares the footprint: min x and z both take the smaller of the two and max takes the
		// larger, so min (0,_,5) and max (10,_,30) become (0,_,0) and (30,_,30), and the quadrants
		// stay square.
		if (min.x < min.z) {
			min.z = min.x;	
		} else {
			min.x = min.z;			
		}
		if (max.x < max.z) {
			max.x = max.z;	
		} else {
			max.z = max.x;			
		}
		Vector3 center = bbox.center;
		// Height is fixed at 200 units around the center, whatever the objects' vertical extent.
		min.y = center.y - 100f;
		max.y = center.y + 100f;
		
		bbox.SetMinMax(min, max);
		
		root = new MeshTreeNode("root", 0, bbox);
		log("createRoot done: "+bbox);
	}

	/////////////////////////////////////////////////////////////
	public void processMesh(GameObject obj, int meshesPerNode)
	{
		root.prepareStructure (meshesPerNode, htBuild, obj);
	}
	
	/////////////////////////////////////////////////////////////
	private void finishBuild()
	{
		root.pack(htBuild);
		calcStats ();
	}
	
	/////////////////////////////////////////////////////////////
	public void calcStats() {
		stats = new MeshTreeNodeStats ();
		root.getStats (stats);
	}
	
	/////////////////////////////////////////////////////////////
	public int getMaterialIndex(Material mat)
	{
		// Indexes follow first-insertion order, so the same material keeps the same index; both
		// lookups are linear scans.
		if (!listMaterials.Contains (mat)) {
			listMaterials.Add(mat);
		}
		return listMaterials.IndexOf (mat);
	}	
	
	/////////////////////////////////////////////////////////////
	public int getMeshIndex(Mesh mesh)
	{
		if (!listMeshes.Contains (mesh)) {
			listMeshes.Add (mesh);
		}
		return listMeshes.IndexOf (mesh);
	}	

	/////////////////////////////////////////////////////////////
	public void saveToResourceFile(string filename)
	{
		string filePath = Application.dataPath + "/Resources/MeshPacks/" + filename;
		log ("MeshTree save to file: " + filePath);
		// FileMode.Create overwrites any existing pack of the same name.
		FileStream file = new FileStream(filePath, FileMode.Create);
		BinaryWriter bw = new BinaryWriter (file);
		FileWriteStream fws = new FileWriteStream (bw);
		
		root.saveToStream (fws);

		fws.close ();
	}
	
	/////////////////////////////////////////////////////////////
	public void loadFromResourceFile(string assetFilename, float detailLevel, bool useVertexColors, MeshTreeStreamHandler handler)
	{
		string resName = "MeshPacks/" + assetFilename;
		TextAsset asset = Resources.Load (resName) as TextAsset;
		MemoryStream ms = new MemoryStream(asset.bytes);
		BinaryReader br = new BinaryReader (ms);
		loadFromStream (br, detailLevel, useVertexColors, handler);
		asset = null;	
	}
	
	/////////////////////////////////////////////////////////////
	protected void loadFromStream(BinaryReader br, float detailLevel, bool useVertexColors, MeshTreeStreamHandler handler)
	{
		FileReadStream frs = new FileReadStream (br);
		root = new MeshTreeNode ("root", 0, new Bounds ());
		root.loadFromStream (frs, detailLevel, useVertexColors, handler);
		frs.close ();
	}

	private void log(string s)
	{
		Debug.Log (s);
	}
}
