/*
 * Pairs a game object with its mesh and the vertex colors read from that mesh when constructed.
 */
using UnityEngine;

public class MeshRef
{
	public GameObject obj;
	public Mesh mesh;
	public Color[] colors;

	public MeshRef(GameObject obj, Mesh mesh)
	{
		this.obj = obj;
		this.mesh = mesh;
		colors = mesh.colors;
	}
}
