/*
 * Static registry of journal entry definitions keyed by id. A duplicate id is printed and skipped,
 * keeping the first one registered.
 */
using UnityEngine;
using System.Collections.Generic;

public class JournalEntryDefMgr {
	
	public static string[] resourceFiles = { "journalEntries"};
	
	private static Dictionary<string,JournalEntryDef> dictJournalEntryDef = new Dictionary<string, JournalEntryDef>();

	public static void clearDefs() {
		dictJournalEntryDef.Clear();
	}
	
	public static void addJournalEntryDef(JournalEntryDef def) {
		if(dictJournalEntryDef.ContainsKey(def.id)) {
			MonoBehaviour.print("Journal Entry definition already exists: " + def.id);
		}
		else {
			dictJournalEntryDef.Add(def.id, def);	
		}
	}
		
	/// <summary>
	/// Null or empty ids return null without logging; an unknown id is logged and also returns
	/// null.
	/// </summary>
	public static JournalEntryDef getJournalEntryDef(string id) {
		if(id == null || id == string.Empty) {
			return null;	
		}
		JournalEntryDef journalEntryDef = null;
		if(dictJournalEntryDef.TryGetValue(id,out journalEntryDef)) {
			return journalEntryDef;
		}
		Debug.Log("Journal Entry def not found: " + id);
		return null;
	}

}
