/*
 * Pairs a prefab name with the name of the mount object it attaches to, as built by
 * ItemDef.addPrefabDef.
 */
using UnityEngine;

public class PrefabDef {

	public string prefabName;
	public string mountName;
	
	public PrefabDef(string prefabName, string mountName) {
		this.prefabName = prefabName;
		this.mountName = mountName;	
	}
	
}
