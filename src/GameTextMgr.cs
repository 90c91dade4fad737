/*
 * Static registry of game text defs by id. Duplicate and missing ids are logged as errors, and
 * null or empty ids return null. getRandomGameTextDef picks any registered def with equal chance,
 * for example for loading tips.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameTextMgr {

    public static string[] resourceFiles = new string[] {
		"gameText"
    };

    private static Dictionary<string, GameTextDef> dictGameTextDef = new Dictionary<string, GameTextDef>();

	public static void clearDefs()
    {
        dictGameTextDef.Clear();
    }

	public static void addGameTextDef ( GameTextDef def ) {
		if ( dictGameTextDef.ContainsKey ( def.id ) ) {
			Debug.LogError ( "Game Text definition already exists: " + def.id );
		} else {
			dictGameTextDef.Add ( def.id, def );
		}
	}

	public static GameTextDef getTextDef ( string id ) {

		if ( id == null || id == string.Empty ) {
			return null;
		}

        GameTextDef def = null;
		if ( dictGameTextDef.TryGetValue ( id, out def ) ) {
			return def;
		}

		Debug.LogError("Game Text def not found: " + id );
		return null;
	}

	public static GameTextDef getRandomGameTextDef() {

		// With int arguments Random.Range excludes the maximum, so 3 defs give an index from 0 to
		// 2. The registry must not be empty, or listKeys[0] throws.
		int rand = Random.Range( 0, dictGameTextDef.Count );

		List<string> listKeys = new List<string>( dictGameTextDef.Keys );


		return dictGameTextDef[listKeys[rand]];
	}
}
