using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Manages mesh modifiers that have different styles and semi shared data; doesn't own MeshModifiers, just manages them
/// </summary>
public class MeshModMgr : MonoBehaviour 
{
	public static string PROP_MESH_MODIFIER_COUNT = "MeshModifierCount";
	
	private MeshFilter mf;
	protected MeshModifier[] meshMod;
	protected Vector3[] baseVerts;
	
	void Awake()
	{
		mf = transform.GetComponent<MeshFilter>();
		meshMod = transform.GetComponentsInChildren<MeshModifier>();
		
		for (int i = 0; i < meshMod.Length; i++)
		{
			meshMod[i].currentMod = 0;
			meshMod[i].setMeshModMgr(this);
		}
	}
		
	public void recalcMesh()
	{
		if (!Application.isPlaying)
			return;
		
		// ensure that we've got base verts first
		if (baseVerts == null)
			baseVerts = mf.sharedMesh.vertices;
		
		// copy those verts into a new structure we can modify
		Vector3[] verts = new Vector3[baseVerts.Length];
		baseVerts.CopyTo(verts,0);
		
		// modify each one
		for (int i = 0; i < meshMod.Length; i++)
		{
			meshMod[i].modifyMeshVerts(verts);
		}
	
		// finally save the work
		mf.mesh.vertices = verts;
	}

	
	
	// save (returns ids and value, don't need ids other than for saving),
	// load (accepts ids and values),
	protected string getDataId(int index, string suffix)
	{
		return typeof(MeshModifier).Name + index + "." + suffix;
	}
	
	public void saveData(DataTable dt)
	{
		dt.setInt(PROP_MESH_MODIFIER_COUNT, meshMod.Length);
		LogMgr.log(LogMgr.LogLevel.DEFAULT, MyGameMgr.LOG_DATA, "saving " + meshMod.Length + " mesh modifiers");
		
		for (int i = 0; i < meshMod.Length; i++)
		{
			dt.setString(getDataId(i, "id"), meshMod[i].modId);
			dt.setFloat(getDataId(i, "val"), meshMod[i].currentMod);
		}
	}
	
	public void loadData(DataTable dt)
	{
		int count = dt.getInt(PROP_MESH_MODIFIER_COUNT, 0);
		if (count <= 0)
			return;
		
		LogMgr.log(LogMgr.LogLevel.DEFAULT, MyGameMgr.LOG_DATA, "loading " + count + " mesh modifiers");
		for (int i = 0; i < count; i++)
		{
			string id = dt.getString(getDataId(i, "id"));
			float val = dt.getFloat(getDataId(i, "val"));
			
			MeshModifier mod = getById(id);
			if (mod != null)
				mod.currentMod = val;
		}
	}
	
	public MeshModifier getById(string id)
	{
		for (int i = 0; i < meshMod.Length; i++)
		{
			if (meshMod[i].modId == id)
				return meshMod[i];
		}
		return null;
	}
	
	/// <summary>
	/// Copies mesh modifier values from another manager, then recalculates the mesh.
	/// </summary>
	public void copyMeshModifierDataFrom(MeshModMgr sourceMeshModMgr)
	{
		for (int i = 0; i < meshMod.Length; i++)
		{
			MeshModifier sourceMod = sourceMeshModMgr.getById(meshMod[i].modId);
			if (sourceMod != null)
				meshMod[i].currentMod = sourceMod.currentMod;
		}
		
		recalcMesh();
	}
}
