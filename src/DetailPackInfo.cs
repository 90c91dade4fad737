/*
 * Holds a pooled detail object with its renderer and mesh; setNode activates it for a QuadNode and
 * sets state 1, and clear detaches it, deactivates it and sets state 0.
 */
using UnityEngine;

public class DetailPackInfo {
	//gameobject
	public GameObject obj;
	//mesh renderer
	public MeshRenderer meshRenderer;
	//mesh
	public Mesh mesh;
	public QuadNode node;
	public int state;
	
	public DetailPackInfo(GameObject obj, MeshRenderer mr, Mesh m)
	{
		this.obj = obj;
		meshRenderer = mr;
		mesh = m;
	}
	
	public void setNode(QuadNode node)
	{
		this.node = node;
		obj.active = true;
		state = 1;
	}
	
	public void clear()
	{
		node = null;
		obj.active = false;
		state = 0;
	}
}
