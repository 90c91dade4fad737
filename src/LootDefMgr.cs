/*
 * Static registry of loot definitions keyed by id, plus built-in tables and a check that every
 * referenced item id exists. On Start the component also sets up the object pool for loot
 * container objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class LootDefMgr : MonoBehaviour {		
	
	public static string[] resourceFiles = { "lootEnemy", "lootFriendly", "lootChest", "lootMerchant"};
	
	public static string POOL_LOOT_CONTAINER = "LootContainer";
		
	private static Dictionary<string,LootDef> dictLootDef = new Dictionary<string, LootDef>();

	public static void clearDefs() {
		dictLootDef.Clear();
	}

	/// <summary>
	/// Creates a pool of three loot containers that grows on demand and resets it.
	/// ObjectPoolMgr.instance must already exist.
	/// </summary>
	void Start() {
		GameObject prefab = Resources.Load("Prefabs/LootContainer") as GameObject;

		// create the pool
		ObjectPool pool = ObjectPoolMgr.instance.createObjectPool(POOL_LOOT_CONTAINER, prefab, 3);
		pool.autoExpand = true;
		pool.reset();
	}

	/// <summary>
	/// "All" gets a fixed 100 gold and no item entries here. "Furnishings" collects every FURNITURE
	/// item currently in ItemDefMgr, so item definitions must be loaded before this call.
	/// </summary>
	public static void createCustomLootDefs() {
		
		LootDef lootDef = new LootDef("Empty", 0, 0);
		addLootDef(lootDef);	
		
		lootDef = new LootDef("All", 100, 100);
		addLootDef(lootDef);	
		
		lootDef = new LootDef("Furnishings", 0, 0);
		ItemDefMgr.fillByType(lootDef, ItemDef.ItemType.FURNITURE);
		addLootDef(lootDef);	
	}
	
	public static void addLootDef(LootDef def) {
		if(dictLootDef.ContainsKey(def.id)) {
			print("Loot definition already exists for Loot " + def.id);
		}
		else {
			dictLootDef.Add(def.id, def);	
		}
	}
		
	/// <summary>
	/// Unlike the other lookups, a miss is not logged and simply returns null.
	/// </summary>
	public static LootDef getLootDef(string id) {
		if(id == null || id == string.Empty) {
			return null;	
		}
		LootDef def;
		dictLootDef.TryGetValue(id, out def);
		return def;
	}
	
	/// <summary>
	/// Stops at the first item id with no definition; ItemDefMgr prints that id. An empty registry
	/// returns true.
	/// </summary>
	public static bool verifyLootItems() {
		foreach(KeyValuePair<string,LootDef> entry in dictLootDef) {
			foreach(LootItemDef itemDef in entry.Value.listLootItems) {
				foreach (string itemDefId in itemDef.itemDefIds) {
					ItemDef def = ItemDefMgr.getItemDef(itemDefId);
					if(def == null) {
						return false;
					}
				}
			}
		}
		return true;
	}	
	
}
