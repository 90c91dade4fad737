/*
 * Static registry of flag defs by id, filled by addGameFlagDef and read by getFlagDef. A duplicate
 * id is logged and the first def is kept. Null or empty ids return null, and an unknown id is
 * logged and returns null.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameFlagDefMgr {

    public static string[] resourceFiles = new string[] {
		"gameFlags"
    };

    private static Dictionary<string, GameFlagDef> dictGameFlagDef = new Dictionary<string, GameFlagDef>();

	public static void clearDefs()
    {
        dictGameFlagDef.Clear();
    }

	public static void addGameFlagDef ( GameFlagDef def ) {
		if ( dictGameFlagDef.ContainsKey ( def.id ) ) {
			MonoBehaviour.print ( "Location definition already exists: " + def.id );
		} else {
			dictGameFlagDef.Add ( def.id, def );
		}
	}

	public static GameFlagDef getFlagDef ( string id ) {

		if ( id == null || id == string.Empty ) {
			return null;
		}

        GameFlagDef def = null;
		if ( dictGameFlagDef.TryGetValue ( id, out def ) ) {
			return def;
		}

		Debug.Log("Location def not found: " + id );
		return null;
	}
}
