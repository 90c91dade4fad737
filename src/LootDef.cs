/*
 * Loot tables: each LootItemDef is one roll with a percent chance and a quantity, drawn from a
 * list of candidate item ids. A LootDef combines these rolls with a gold range scaled by the
 * player's gold bonus.
 */
using UnityEngine;
using System.Collections.Generic;

public class LootItemDef : DataDef {
	public List<string> itemDefIds = new List<string>();
	public int quantity;
	public int percentChance;
	
	public LootItemDef() {
		quantity = 1;
		percentChance = 100;
	}
	
	public LootItemDef(string itemDefId) {
		addItemDefId(itemDefId);
		quantity = 1;
		percentChance = 100;
	}
	
	public LootItemDef(string itemDefId, int percentChance) {
		addItemDefId(itemDefId);
		quantity = 1;
		this.percentChance = percentChance;
	}

	public void addItemDefId(string id) {
		itemDefIds.Add(id);
	}
}

public class LootDef : DataDef {
	public string id;
	public List<LootItemDef> listLootItems = new List<LootItemDef>();	
	public int minGold;
	public int maxGold;
	
	public LootDef(string id, int minGold, int maxGold) {
		this.id = id;
		this.minGold = minGold;
		this.maxGold = maxGold;
	}
	
	public void addLootItemDef(LootItemDef def) {
		listLootItems.Add(def);
	}
		
	public List<string> generateLootItemDefs() {
		List<string> retVal = new List<string>();
		foreach(LootItemDef itemDef in listLootItems) {
			// Random.Range over ints gives 0 to 99. A chance of 100 always passes, 0 never passes,
			// and 25 passes on 25 of the 100 values. Entries with no ids are skipped. Each unit of
			// quantity picks its id independently, so repeats can occur.
			if(Random.Range(0,100) < itemDef.percentChance && itemDef.itemDefIds.Count > 0) {
				for(int i = 0; i < itemDef.quantity; i++) {
					retVal.Add(itemDef.itemDefIds[Random.Range(0,itemDef.itemDefIds.Count)]);
				}
			}
		}
		return retVal;
	}

	public int generateGold() {
		// The integer max is exclusive, so the +1 makes maxGold reachable. A range of 10 to 20
		// that rolls 15 with a factor of 1.2 gives 18, truncated to an int.
		return (int)(Random.Range(minGold,maxGold+1)
			* GameActorPlayer.instance.attMgr.getAttributeValueAsPercentFactor(
				Attribute.AttributeId.GOLD_BONUS));
	}
}
