/*
 * Static registry of dialog nodes keyed by id, filled by addDialogDef and read by getDialogDef.
 * After loading, addDialogOptionLinks walks every root node and its child nodes, copying options
 * from each node's optionsLink target. getClip loads voice clips from Resources under
 * DialogDef.RESOURCE_BASE.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogDefMgr : MonoBehaviour
{
    public static string[] resourceFiles = new string[] {
		"dialogColony",
		"dialogNfc",
		"dialogNomads",
		"dialogMoon"
    };

    private static Dictionary<string, DialogDef> dictDialogDef = new Dictionary<string, DialogDef>();

    void Awake()
    {
    }

    public static void clearDefs()
    {
        dictDialogDef.Clear();
    }

    public static AudioClip getClip(string voiceClipName)
    {
        // Example: "intro01" loads "voiceDialog/intro01". A missing resource or one that is not
        // audio gives null.
        Object o = Resources.Load(DialogDef.RESOURCE_BASE + voiceClipName);
        AudioClip clip = o as AudioClip;

        return clip;
    }

    public static void addDialogDef(DialogDef def)
    {
        // Defs without an id are dropped. For a duplicate id the first def is kept and the
        // duplicate is logged.
        if (def.id == null)
        {
            return;
        }
        if (dictDialogDef.ContainsKey(def.id))
        {
            print("Dialog definition already exists for Dialog " + def.id);
        }
        else
        {
            dictDialogDef.Add(def.id, def);
        }
    }

    public static DialogDef getDialogDef(string id)
    {
        if (id == null)
        {
            return null;
        }
        if (!dictDialogDef.ContainsKey(id))
        {
            print("Key not found for dialog: " + id);
            return null;
        }

        return dictDialogDef[id];
    }

	public static void addDialogOptionLinks() {

		foreach( KeyValuePair<string, DialogDef> kvp in dictDialogDef ) {
			
			// Only root nodes start a walk. Nodes that have a parent option are reached by
			// recursing through their option.
			if( kvp.Value.parentDialogOption == null ) {
				addDialogOptionLinks( kvp.Value );
			}
		}
	}

	protected static void addDialogOptionLinks(DialogDef def) {

		foreach( DialogOption kvp in def.dialogOptions ) {
			if( kvp.getChildDialogDef() != null ) {
				addDialogOptionLinks( kvp.getChildDialogDef() );
			}
		}

		// Children are linked before this node copies the linked options. Because the loop above
		// runs before the copy, copied options are not followed from this node.
		if( def.optionsLink != null ) {
			DialogDef linkDef = getDialogDef( def.optionsLink );
			if( linkDef != null ) {
				foreach( DialogOption option in linkDef.dialogOptions ) {
					def.addDialogOption( option );
				}
			}
		}
	}

}
