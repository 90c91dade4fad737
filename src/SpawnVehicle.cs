using UnityEngine;

/// <summary>
/// Marker that, on Awake, registers a vehicle as a global prefab under this level and position if
/// none exists yet, then destroys itself. The ID joins the level name and the position at one
/// decimal: level Town at (1.23, 0, 5) gives "Town_(1.2, 0.0, 5.0)". Energy and fuel (data1, data2)
/// both start at 100.
/// </summary>
public class SpawnVehicle : MonoBehaviour
{
	public string prefabName;
	
	// Use this for initialization
	void Awake ()
	{
		if(GameMgr.instance == null) return;
		
		// Once registered, the global prefab is kept, and later loads of this marker only destroy
		// it.
		if(MyGameMgr.getInstance().getGlobalPrefab(generateID())==null) {
			GlobalPrefab gp = new GlobalPrefab(generateID(),prefabName,Application.loadedLevelName,transform.position,transform.rotation.eulerAngles);
			
			//initial values
			gp.data1=100;
			gp.data2=100;
			
			MyGameMgr.getInstance().addGlobalPrefab(gp);
		}
		
		Destroy(gameObject);
	}
	
	protected string generateID()
	{
		string id = Application.loadedLevelName+"_"+transform.position.ToString("F1");
		print ("Vehicle id: " + id);
		return id;
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawCube(transform.position,Vector3.one);
		Gizmos.DrawRay(transform.position,transform.forward*3);
	}
}
