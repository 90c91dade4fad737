/*
 * Keeps a static id-to-QuestDef registry that QuestInstance reads whenever a quest is started or
 * loaded, so definitions must be added through addQuestDef before any lookup.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class QuestDefMgr : MonoBehaviour {
	public static string[] resourceFiles = { "questMain", "questMisc" };
	
	private static Dictionary<string, QuestDef> dictQuestDef = new Dictionary<string, QuestDef>();	// maps id to questDef object
		
	public static void clearDefs() {
		dictQuestDef.Clear();
	}

	public static void loadQuestDefs() {
	}
	
	/// <summary>
	/// The first definition added for an id is kept; a later duplicate is only printed and then
	/// dropped.
	/// </summary>
	public static void addQuestDef(QuestDef def) {
		if(dictQuestDef.ContainsKey(def.id)) {
			print("Quest definition already exists for Quest " + def.id);
			return;
		}
		
		dictQuestDef.Add(def.id, def);
	}
	
	/// <summary>
	/// An unknown id logs an error, pauses play in the editor through Debug.Break and returns null,
	/// which the caller then stores as its def.
	/// </summary>
	public static QuestDef getQuestDef(string id) {
		QuestDef def = null;
		if (dictQuestDef.TryGetValue(id, out def)) {
			return def;
		}
		
		Debug.LogError("Quest ID not found: " + id);
	    Debug.Break();
	    return null;
	}
}
