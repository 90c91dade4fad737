/*
 * A pooled loot holder whose Inventory is either generated from a loot definition or supplied
 * through setInventory. With autoCreate set, it is generated at init level TWO. Activation opens
 * the loot GUI on that inventory with stolen set to false. When removeIfEmpty is set and the
 * inventory is empty, onUpdate returns the object to the pool; unpausing runs that check, since
 * the player may have taken items. A scene change returns it regardless.
 */
using System.Collections.Generic;
using UnityEngine;

public class LootContainer : GameBehaviour 
{
	public bool autoCreate = false;
	public string lootId = null;
	public bool removeIfEmpty = true;
	
	protected Inventory inventory;	// inventory that ends up in the chest
	
	void Awake() 
	{
		GameMgr.registerGameBehaviour(this, 2.0f);
	}

	// Use this for initialization
	public override void onGameInit(InitLevel level)
	{
		if (level == InitLevel.TWO && autoCreate)
		{
			generateContents();
		}		
	}
	
	public void setInventory(Inventory inv)
	{
		inventory = inv;
	}
	
	public void generateContents() 
	{
		// An existing Inventory is reused so repeated generation on a pooled object does not stack
		// components. clear then drops the previous contents.
		inventory = this.gameObject.GetComponent<Inventory>();
		if (inventory == null) {
			inventory = this.gameObject.AddComponent<Inventory>();
		}
		inventory.clear();
		
		// A null lootId or unknown definition leaves the inventory empty. With removeIfEmpty, the
		// container is then returned to the pool on its next update.
		if (lootId != null) {
			LootDef lDef = LootDefMgr.getLootDef(lootId);
			if (lDef != null)
			{
				inventory.setGold(lDef.generateGold());
				
				print ("loot container gold: " + inventory.getGold());
				List<string> itemIdList = lDef.generateLootItemDefs();
				foreach (string itemId in itemIdList) {
					ItemDef itemDef = ItemDefMgr.getItemDef(itemId);
					inventory.addItemInstance(itemDef);
				}
			}
		}
	}
	
	public void onActivate() {
		print ("activate loot container: " + this.gameObject.name);
		GuiInventoryLoot guiInv = (GuiInventoryLoot)FindObjectOfType(typeof(GuiInventoryLoot));
		// The inventory must already have been set by generateContents or setInventory.
		guiInv.setInventory(inventory);
		guiInv.configure(this.gameObject.name, null, false);
		MyGameMgr.getInstance().pauseGame();
		SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_LOOT);
	}
	
	public override void onGameUnpause()
	{
		// items may have been removed
		onUpdate();
	}
	
	public override void onUpdate()
	{
		// if empty, remove
		if (removeIfEmpty && inventory != null && inventory.isLootEmpty()) {
			ObjectPoolMgr.instance.returnObject(this.gameObject);
		}
	}
	
	public override void onSceneChange()
	{
		ObjectPoolMgr.instance.returnObject(this.gameObject);
	}
}
