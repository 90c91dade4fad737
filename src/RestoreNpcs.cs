/*
 * Creates an empty scene object with a RestoreNpcs component, and that component destroys the
 * object in its first Start, so nothing of it stays in the scene.
 */
using UnityEngine;

public class RestoreNpcs : MonoBehaviour {

	//------ static ------------------//
	public static void create() {
		GameObject obj = new GameObject("_Restore_Npcs");
		obj.AddComponent<RestoreNpcs>();
	}
	
	
	
	
	
	//------ instance ------------//
	// Use this for initialization
	void Start () {
		Destroy(this.gameObject);
	}
	
	
	// Update is called once per frame
	void Update () {
		
	}
}
