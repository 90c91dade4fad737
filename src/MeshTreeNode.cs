/*
 * Quadtree node over an X/Z square. Building inserts game objects by renderer center through
 * prepareStructure, splitting a leaf into four when its list in the shared hashtable is full.
 * saveToStream and loadFromStream walk the tree depth-first in the same field order. traverse
 * tests each node's bounding circle against the tree's query circle and notifies the handler when
 * leaves with meshes enter or leave range.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime;
using UnityEngine;

////////////////////////////////////////////////////////////////
public class MeshTreeNode
{
	/// <summary>
	/// Shared by all nodes; getNodeId appends it so node names, which key the build hashtable, stay
	/// distinct.
	/// </summary>
	public static int nodeId = 0;
	
	public string name;
	
	public int depth;
	public Bounds bbox;
	public Vector2 pos;
	public MeshTreeNode[] child;
	public float radius;
	public bool isActive;
	
	public List<GameObject> listPack = new List<GameObject>();
	
	public NodeMeshInfo[] listMeshColliders;
	
	public NodeMeshInfo[] meshes;
	public Vector3[] verts;
	public Vector2[] uv;
	public Color[] colors;
	public List<int[]> triangles;

	public static int queryDistanceCalcs = 0;
	
	private int numMaterials;
	private int totalVerts;
	private int totalUv;
	private int numMeshes;
	

	////////////////////////////////////////////////////////////////
	public MeshTreeNode(string name, int depth, Bounds bbox)
	{
		this.depth = depth;
		this.bbox = bbox;
		// Half-diagonal of the square footprint, about 1.414 times the half-width, so an extents.x
		// of 10 gives a radius of 14.14.
		radius = bbox.extents.x * 1.414f;
		pos = new Vector2 (bbox.center.x, bbox.center.z);
		// The name argument is not stored; the name comes from the global counter.
		this.name = getNodeId ();
	}
	
	/////////////////////////////////////////////////////////////
	public bool isLeaf()
	{
		return child == null;
	}
	
	/////////////////////////////////////////////////////////////
	public void traverse(MeshTree qst, MeshTreeStreamHandler packNotify)
	{
		if (isLeaf ()) {
			// numMeshes is set only by loadFromStream, so leaves of a freshly built tree send no
			// notifications.
			if (numMeshes > 0) {
				queryDistanceCalcs++;
				// Circle overlap test: a node at (0,0) with radius 14.14 and a query at (30,0)
				// with radius 20 give 15.86 <= 20, so the node is in range. Handlers hear only
				// changes of state.
				if (Vector2.Distance (pos, qst.activePos) - radius <= qst.activeRadius) {
					if (!isActive) {
						isActive = true;
						packNotify.onBecameActive (this);
					}
				} else if (isActive) {
					isActive = false;
					packNotify.onBecameInactive (this);
				}
			}
		} else {
			queryDistanceCalcs++;
			if (Vector2.Distance (pos, qst.activePos) - radius <= qst.activeRadius) {
				isActive = true;
				for (int i = 0; i < 4; i++) {
					child[i].traverse(qst, packNotify);
				}
			} else if (isActive) {
				for (int i = 0; i < 4; i++) {
					child[i].traverse(qst, packNotify);
				}
				isActive = false;
			}
		}
	}
	
	/////////////////////////////////////////////////////////////
	public void findActiveLeafs(MeshTree qst, List<MeshTreeNode> leafList)
	{
		// Uses the same range test as traverse but leaves isActive alone and sends no
		// notifications; it only collects leaves.
		if (isLeaf ()) {
			if (numMeshes > 0) {
				if (Vector2.Distance (pos, qst.activePos) - radius <= qst.activeRadius) {
					leafList.Add(this);
				}
			}
		} else {
			if (Vector2.Distance (pos, qst.activePos) - radius <= qst.activeRadius) {
				for (int i = 0; i < 4; i++) {
					child[i].findActiveLeafs(qst, leafList);
				}
			}
		}
	}

	public string getNodeId()
	{
		string s = "quad_"+depth+"_"+nodeId;
		nodeId ++;
		return s;
	}
	
	/////////////////////////////////////////////////////////////
	public bool contains(Vector3 pos)
	{
		return bbox.Contains (pos);
	}
	
	/////////////////////////////////////////////////////////////
	public void calcNodeMeshStats(bool useVertexColors)
	{
	}
	
	public void fillMesh(bool fadeIn, Material[] mat, MeshRenderer meshRenderer, Mesh mesh)
	{
	}

	public void setAlphaAll(float alpha) {
		Color c = new Color(1, 1, 1, alpha);
		for (int i = 0; i < colors.Length; i++) {
			colors[i] = c;
		}
	}
	
	public void addAlphaAll(float alpha) {
		for (int i = 0; i < colors.Length; i++) {
			colors[i].a += alpha;
		}
	}
	
	/////////////////////////////////////////////////////////////
	public void split(int meshesPerNode, Hashtable htTemp)
	{
		log ("split node, depth: " + depth);
		
		createChildren ();

		ArrayList list = (ArrayList) htTemp [name];
		foreach(GameObject gameObject in list)
			prepareStructure (meshesPerNode, htTemp, gameObject);

		// Emptied because its objects now sit in the children's lists.
		list.Clear ();
	}
	
	private void createChildren() {
		child = new MeshTreeNode[4];
		Vector3 extents = bbox.extents;
		// Bounds takes a size, so the parent's half-widths become each child's full width, while
		// each child keeps the parent's full height.
		extents.y = bbox.size.y;
		// A quarter of the parent width: a parent centered at 0 and 40 wide gives children
		// centered at plus or minus 10 and 20 wide, ordered (-x,-z), (-x,+z), (+x,+z), (+x,-z).
		float offset = bbox.extents.x * 0.5f;
		Vector3 newBoxPos = bbox.center;
		newBoxPos.x -= offset;
		newBoxPos.z -= offset;
		child[0] = new MeshTreeNode("quad_" + (depth + 1) + "_0", depth + 1, new Bounds(newBoxPos, extents));
		newBoxPos = bbox.center;
		newBoxPos.x -= offset;
		newBoxPos.z += offset;
		child[1] = new MeshTreeNode("quad_" + (depth + 1) + "_1", depth + 1, new Bounds(newBoxPos, extents));
		newBoxPos = bbox.center;
		newBoxPos.x += offset;
		newBoxPos.z += offset;
		child[2] = new MeshTreeNode("quad_" + (depth + 1) + "_2", depth + 1, new Bounds(newBoxPos, extents));
		newBoxPos = bbox.center;
		newBoxPos.x += offset;
		newBoxPos.z -= offset;
		child[3] = new MeshTreeNode("quad_" + (depth + 1) + "_3", depth + 1, new Bounds(newBoxPos, extents));
	}
	
	/////////////////////////////////////////////////////////////
	public void saveToStream(FileWriteStream st)
	{
		st.writeString (name);
		
		st.writeInt (depth);
		st.writeVector3 (bbox.center);
		st.writeVector3 (bbox.size);
		
		// Inner nodes write a child count of 4; leaves write 0 followed by a mesh count, which
		// loadFromStream reads back in the same order.
		if (!isLeaf ()) {
			st.writeInt (4);
			for (int i = 0; i < 4; i++) {
				child [i].saveToStream (st);
			}
		} else {
			st.writeInt (0);
			if (meshes != null) {
				st.writeInt (meshes.Length);
				for (int i = 0; i < meshes.Length; i++) {
					meshes [i].saveToStream (st);
				}
			} else {
				st.writeInt (0);
			}
		}
	}
	
	/////////////////////////////////////////////////////////////
	public void loadFromStream(FileReadStream st, float detailLevel, bool useVertexColors, MeshTreeStreamHandler handler)
	{
		name = st.readString ();

		depth = st.readInt ();
		Vector3 p = st.readVector3 ();
		Vector3 s = st.readVector3 ();
		bbox = new Bounds (p, s);
		radius = bbox.extents.x * 1.414f;
		pos = new Vector2 (bbox.center.x, bbox.center.z);
		int numChildren = st.readInt ();
		if (numChildren > 0) {
			// createChildren supplies placeholder nodes, and each child's own loadFromStream then
			// replaces its name, depth and bounds.
			createChildren ();
			for (int i = 0; i < 4; i++) {
				child [i].loadFromStream (st, detailLevel, useVertexColors, handler);
			}
		} else {
			numMeshes = st.readInt ();
			if (numMeshes > 0) {
				meshes = new NodeMeshInfo[numMeshes];
				for (int i = 0; i < numMeshes; i++) {
					meshes [i] = new NodeMeshInfo ();
					meshes [i].loadFromStream (st);
				}
			}
		}
		
		// Called for every node, so inner nodes and leaves without meshes pass null.
		handler.onNodeMeshInfoLoaded (meshes);
		
		calcNodeMeshStats (useVertexColors);
	}
	
	/////////////////////////////////////////////////////////////
	public void prepareStructure(int meshesPerNode, Hashtable htTemp, GameObject obj)
	{
		// An object is placed by this single point even when its bounds span several nodes.
		if (!contains (obj.transform.GetComponent<Renderer>().bounds.center)) {
			log("prepareStructure node does not contain position");
			return;
		}
		
		if (!isLeaf ()) {
			for (int i = 0; i < 4; i++) {
				// The first child containing the point wins.
				if (child [i].contains(obj.transform.GetComponent<Renderer>().bounds.center)) {
					child[i].prepareStructure (meshesPerNode, htTemp, obj);
					return;
				}
			}
			log("No child contained the mesh position");
		} else {
			if (htTemp [name] == null) {
				ArrayList list = new ArrayList ();
				htTemp [name] = list;
				log ("Created quadnode list: " + name);
			}
			ArrayList n = (ArrayList) htTemp [name];
			// A full leaf splits and the object is inserted again, now routed to a child; with
			// meshesPerNode 4, the fifth object triggers the split.
			if (n.Count >= meshesPerNode) {
				split (meshesPerNode, htTemp);
				prepareStructure (meshesPerNode, htTemp, obj);				
			} else {
				n.Add(obj);
			}
		}
	}
	
	/////////////////////////////////////////////////////////////
	public void pack(Hashtable htTemp)
	{
		if (isLeaf ()) {
			ArrayList list = (ArrayList) htTemp[name];
			if(list != null) {
				if (list.Count > 0) {
					log ("packing: "+list.Count);
					list.Clear();
				}
			}
		} else {
			for (int i = 0; i < 4; i++) {
				child[i].pack(htTemp);
			}
		}
	}

	/////////////////////////////////////////////////////////////
	public void getStats(MeshTreeNodeStats stats) {
		if (isLeaf ()) {
			if(meshes != null) {
				stats.totalMeshCount += meshes.Length;
				stats.leafNodeCount ++;
			}
		} else {
			for (int i = 0; i < 4; i++) {
				child[i].getStats(stats);
			}
		}
	}
	
	private void log(string s)
	{
		Debug.Log (s);
	}
}
