/*
 * Static registry of location definitions keyed by id, with lookup by id and listing of all
 * locations or of one group. A duplicate id is printed and skipped.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocationDefMgr {
	
	public static string[] resourceFiles = { "locations"};
	
	private static Dictionary<string,LocationDef> dictLocationDef = new Dictionary<string, LocationDef>();

	public static void clearDefs() {
		dictLocationDef.Clear();
	}
	
	public static void addLocationDef(LocationDef def) {
		if(dictLocationDef.ContainsKey(def.id)) {
			MonoBehaviour.print("Location definition already exists: " + def.id);
		}
		else {
			dictLocationDef.Add(def.id, def);	
		}
	}	
		
	public static LocationDef getLocationDef(string id) {
		if(id == null || id == string.Empty) {
			return null;	
		}
		LocationDef locationDef = null;
		if(dictLocationDef.TryGetValue(id,out locationDef)) {
			return locationDef;
		}
		Debug.Log("Location def not found: " + id);
		return null;
	}
	

	/// <summary>
	/// Returns a new list on each call, so callers may change it without touching the registry.
	/// </summary>
	public static List<LocationDef> getAllLocationDefs() {
		List<LocationDef> retVal = new List<LocationDef>();
		foreach(KeyValuePair<string,LocationDef> entry in dictLocationDef) {
			retVal.Add(entry.Value);
		}	
		return retVal;
	}

	/// <summary>
	/// Compares group ids with string equality, so a null groupId collects the locations that have
	/// no group.
	/// </summary>
	public static List<LocationDef> getLocationDefsByGroupId(string groupId) {
		List<LocationDef> retVal = new List<LocationDef>();
		foreach(KeyValuePair<string,LocationDef> entry in dictLocationDef) {
			if(entry.Value.groupId == groupId) {
				retVal.Add(entry.Value);
			}
		}	
		return retVal;
	}

}
