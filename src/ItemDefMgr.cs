/*
 * Static registry of item definitions keyed by id, held in one dictionary that every caller
 * shares. A duplicate id is printed and ignored, so the first definition registered under that id
 * stays, and a lookup returns null for a null or unknown id. Helper methods copy every registered
 * definition, or only those of one type, into an inventory or a loot table. Others map a
 * definition to its idle combat state and an item type to its equip slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemDefMgr : MonoBehaviour {
		
	public static string[] resourceFiles = { "itemsWeapon", "itemsGeneric"};
	
	private static Dictionary<string,ItemDef> dictItemDef = new Dictionary<string, ItemDef>();

	public static string RESOURCE_BASE_EQUIP = "itemsEquip/";
	public static string RESOURCE_GUI_BASE = "itemsGui/";
	public static string RESOURCE_WORLD_BASE = "itemsWorld/";

	void Awake() {
		
	}
	
	public static void clearDefs() {
		dictItemDef.Clear();
	}
	
	/// <summary>
	/// def.id must not be null, because the dictionary rejects null keys.
	/// </summary>
	public static void addItemDef(ItemDef def) {
		if(dictItemDef.ContainsKey(def.id)) {
			print("Item definition already exists for Item " + def.id);
		}
		else {
			dictItemDef.Add(def.id, def);	
		}
	}
		
	public static ItemDef getItemDef(string id) {
		if(id == null ) {
			return null;	
		}
		ItemDef itemDef = null;
		if(dictItemDef.TryGetValue(id,out itemDef)) {
			return itemDef;
		}
		print("no item definition found: " + id);
		return null;
	}
	
	/// <summary>
	/// Adds one item instance for each registered definition, in the dictionary's enumeration
	/// order.
	/// </summary>
	public static void fillAll(Inventory inventory) {
		foreach(KeyValuePair<string,ItemDef> entry in dictItemDef) {
			inventory.addItemInstance(entry.Value);
		}
	}

	/// <summary>
	/// Each definition becomes its own LootItemDef with quantity 1 and a 100 percent chance, so the
	/// loot table yields every item.
	/// </summary>
	public static void fillAll(LootDef lootDef) {
		foreach(KeyValuePair<string,ItemDef> entry in dictItemDef) {
			lootDef.addLootItemDef(new LootItemDef(entry.Value.id));
		}
	}

	/// <summary>
	/// Only exact type matches are added, each with quantity 1 and a 100 percent chance.
	/// </summary>
	public static void fillByType(LootDef lootDef, ItemDef.ItemType itemType) {
		foreach(KeyValuePair<string,ItemDef> entry in dictItemDef) {
			if(entry.Value.type == itemType) {
				lootDef.addLootItemDef(new LootItemDef(entry.Value.id));
			}
		}
	}

	public static GameActor.CombatState getIdleCombatState(ItemDef def) {
		// The checks run in order. MELEE gives melee idle, EXPLOSIVES gives throw idle unless the
		// id is exactly "Flamethrower", and everything else, including the flamethrower, gives gun
		// idle.
		if(def.attId == Attribute.AttributeId.MELEE) {
			return GameActor.CombatState.MELEE_IDLE;
		}
		else if(def.attId == Attribute.AttributeId.EXPLOSIVES && def.id != "Flamethrower") {
			return GameActor.CombatState.THROW_IDLE;
		}
		return GameActor.CombatState.GUN_IDLE;
	}

	public static Inventory.EquipSlot getEquipSlotFromItemType(ItemDef.ItemType type) {
		// This relies on enum order. Melee, range and thrown weapons lie between NONE and
		// WEAPON_AMMO, so they take the primary slot. WEAPON_AMMO, and any type without a branch
		// below (wrists, hands, legs, feet and the rest), returns NONE.
		if(type != ItemDef.ItemType.NONE && type <= ItemDef.ItemType.WEAPON_THROWN) {
			return Inventory.EquipSlot.PRIMARY;
		}
		else if(type == ItemDef.ItemType.SHIELD) {
			return Inventory.EquipSlot.SECONDARY;
		}			
		else if(type == ItemDef.ItemType.ARMOR_HEAD) {
			return Inventory.EquipSlot.HEAD;
		}
		else if(type == ItemDef.ItemType.ARMOR_SHOULDERS) {
			return Inventory.EquipSlot.SHOULDERS;
		}			
		else if(type == ItemDef.ItemType.ARMOR_CHEST) {
			return Inventory.EquipSlot.CHEST;
		}	
		else if(type == ItemDef.ItemType.RUNE) {
			return Inventory.EquipSlot.SPELL;
		}	
		else if(type == ItemDef.ItemType.JEWELRY) {
			return Inventory.EquipSlot.NECK;
		}	
		else if(type == ItemDef.ItemType.RING) {
			return Inventory.EquipSlot.FINGER;
		}	
		else if(type == ItemDef.ItemType.JETPACK) {
			return Inventory.EquipSlot.BACK;
		}	
		else {
			return Inventory.EquipSlot.NONE;
		}
	}
		
}
