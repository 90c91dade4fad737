/*
 * Describes a placed prefab by id, prefab name, scene, position, rotation and two free data
 * values, together with the live GameObject currently standing for it.
 */
using UnityEngine;

public class GlobalPrefab
{
	protected GameObject obj;

	public string globalId;
	public string prefabName;
	public string scene;
	public Vector3 pos;
	public Vector3 rot;
	public int data1; //user data
	public float data2; //user data

	public GlobalPrefab()
	{
	}

	public GlobalPrefab(string globalId, string prefabName, string scene, Vector3 pos, Vector3 rot)
	{
		this.globalId = globalId;
		this.prefabName = prefabName;
		this.scene = scene;
		this.pos = pos;
		this.rot = rot;
	}

	public GameObject getObject()
	{
		return obj;
	}

	/// <summary>
	/// Replacing or clearing destroys the object held before, so each record owns at most one live
	/// instance.
	/// </summary>
	public void setGameObject(GameObject objNew)
	{
		if (obj != null) {
			Debug.Log ("setGameObject Destroy: " + obj.name);
			GameObject.Destroy (obj);
		}

		obj = objNew;
	}

	public void clearGameObject()
	{
		if (obj != null) {
			Debug.Log ("clearGameObject Destroy: " + obj.name);
			GameObject.Destroy (obj);
		}

		obj = null;
	}
}
