/*
 * Holds a static registry of ActorModelDef objects keyed by their id, shared by every instance of
 * the component, whose Awake does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActorModelDefMgr : MonoBehaviour {
	public static string[] resourceFiles = new string[]{
		"modelPlayer", "modelNpc"
	};
	private static Dictionary<string, ActorModelDef> dictActorModelDef = new Dictionary<string, ActorModelDef>();
	
	// Use this for initialization
	void Awake () {
		
	}
	
	public static void clearDefs(){
		dictActorModelDef.Clear();
	}
	/// <summary>
	/// The first definition for an id is kept. Later ones with the same id are only logged and
	/// dropped.
	/// </summary>
	public static void addActorModelDef(ActorModelDef def){
		if(dictActorModelDef.ContainsKey(def.id)){
			print("ActorModel definition already exists for ActorModel "+def.id);
		}
		else{
			dictActorModelDef.Add(def.id, def);
		}
	}

	
	/// <summary>
	/// A null or empty id returns null without logging. An unknown id is logged and returns null.
	/// </summary>
	public static ActorModelDef getActorModelDef(string id){
		if(id == null || id == string.Empty){
			return null;
		}
		ActorModelDef amd = null;
		if(dictActorModelDef.TryGetValue(id, out amd)){
			return amd;
		}
		print ("Actor Model def not found: " + id);
		return null;
	}
}
