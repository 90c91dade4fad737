/*
 * Static registry of talent definitions keyed by id, filled through addTalentDef and read by id or
 * tag. The first definition added for an id is kept; later duplicates are printed and dropped.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

public class TalentDefMgr {
	// reference list of all talent def files
	public static string[] resourceFiles = { "talents" };

	///////////////////////////
	// Data Collections
	///////////////////////////
	private static Dictionary<string, TalentDef> dictTalentDef = new Dictionary<string, TalentDef>();	// maps id to TalentDef object
	
	///////////////////////////
	// Reused & Ordered Retrival Containers
	///////////////////////////
	protected static TalentDef scratchDef = null;
	
	public static void clearDefs() {
		dictTalentDef.Clear();
	}

	public static void addTalentDef(TalentDef def) {
		if(dictTalentDef.ContainsKey(def.id)) {
			MonoBehaviour.print("Talent definition already exists: " + def.id);
			return;
		}
		
		dictTalentDef.Add(def.id, def);
	}

	/// <summary>
	/// Null or empty ids return null without logging; an unknown id is logged at normal level and
	/// also returns null. scratchDef is shared by all callers.
	/// </summary>
	public static TalentDef getTalentDef(string id) {
		if(id == null || id == string.Empty) {
			return null;
		}
		scratchDef = null;
		if (dictTalentDef.TryGetValue(id, out scratchDef)) {
			return scratchDef;
		}
		
		Debug.Log("Talent def not found: " + id);
        return null;
	}

	/// <summary>
	/// Builds a new list on every call, in dictionary enumeration order; an unmatched tag gives an
	/// empty list.
	/// </summary>
	public static List<TalentDef> getTalentDefsByTag(string talentTag) {
		List<TalentDef> listDefs = new List<TalentDef>();
		
		foreach(TalentDef def in dictTalentDef.Values) {
			if(def.isTagged(talentTag)) {
				listDefs.Add(def);
			}
		}
		
		return listDefs;
	}
}
