/*
 * A GameBehaviour whose state is kept in the save game: its ID names a DataTable in
 * GameDataMgr.dataMgr. Spawners set the ID after creating an object; otherwise it comes from
 * generateID(), by default the scene name, the object's name and its rounded position, which stay
 * the same each time the scene is built.
 */
using UnityEngine;

public class GameBehaviourPersistent : GameBehaviour
{
	protected string myId;

	public string ID
	{
		get
		{
			if (string.IsNullOrEmpty(myId))
			{
				myId = generateID();
			}
			return myId;
		}
		set { myId = value; }
	}

	public virtual string generateID()
	{
		Vector3 pos = transform.position;
		return Application.loadedLevelName + "." + gameObject.name + "." +
			(int)System.Math.Round(pos.x) + "," + (int)System.Math.Round(pos.y) + "," + (int)System.Math.Round(pos.z);
	}

	public bool hasDataTable()
	{
		return GameDataMgr.dataMgr.hasDataTable(ID);
	}

	public DataTable getDataTable()
	{
		return GameDataMgr.dataMgr.getDataTable(ID, true);
	}
}
