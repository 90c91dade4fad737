/*
 * Static registry of effect defs by id. A duplicate id is logged and the first def is kept.
 * Lookups treat null and empty ids as absent; an unknown id is logged and returns null.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectDefMgr {

    public static string[] resourceFiles = new string[] {
		"effectDefs"
    };

    private static Dictionary<string, EffectDef> dictEffectDef = new Dictionary<string, EffectDef>();

	public static void clearDefs()
    {
        dictEffectDef.Clear();
    }

	public static void addEffectDef ( EffectDef def ) {
		// def.id must not be null, because the dictionary throws on a null key.
		if ( dictEffectDef.ContainsKey ( def.id ) ) {
			MonoBehaviour.print ( "Effect definition already exists: " + def.id );
		} else {
			dictEffectDef.Add ( def.id, def );
		}
	}

	public static EffectDef getEffectDef ( string id ) {

		if ( id == null || id == string.Empty ) {
			return null;
		}

        EffectDef def = null;
		if ( dictEffectDef.TryGetValue ( id, out def ) ) {
			return def;
		}

		Debug.Log("Effect def not found: " + id );
		return null;
	}
}
