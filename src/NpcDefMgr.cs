/*
 * Static registry of NPC definitions keyed by id. A duplicate id is printed and skipped. Null or
 * empty ids return null quietly, while unknown ids are printed and return null.
 */
using UnityEngine;
using System.Collections.Generic;

public class NpcDefMgr : MonoBehaviour {		
	
	public static string[] resourceFiles = { "npcEnemy", "npcFriendly"};
		
	private static Dictionary<string,NpcDef> dictNpcDef = new Dictionary<string, NpcDef>();
	
	void Awake() {
		
	}
	
	public static void clearDefs() {
		dictNpcDef.Clear();
	}
	
	public static void addNpcDef(NpcDef def) {
		if(dictNpcDef.ContainsKey(def.id)) {
			print("Npc definition already exists for Npc " + def.id);
		}
		else {
			dictNpcDef.Add(def.id, def);	
		}
	}
		
	public static NpcDef getNpcDef(string id) {
		if(id == null || id == string.Empty) {
			return null;	
		}
		
		NpcDef npcDef = null;
		if(dictNpcDef.TryGetValue(id,out npcDef)) {
			return npcDef;
		}
		print("Npc def not found: " + id);
		return null;
	}	
}
