/*
 * A saved chest that holds gold and items in an Inventory component, which it adds at init level
 * TWO. The contents come from its saved DataTable when one exists; otherwise they are generated
 * from the loot definition named by lootId. Activation checks the unlock conditions, then the key
 * lock, then a time window. The first successful activation plays the open animation and sound and
 * shows the loot GUI after animDuration; later ones show the GUI at once. On save, the inventory
 * and the open flag are written back to the same table.
 */
using System.Collections.Generic;
using UnityEngine;

public class LootChest : GameBehaviourPersistent
{
	public string lootId = "Empty";
	public bool isOpen = false;
	public string animOpen = "open";
	public GameObject objHilight;
	public ConditionDef[] unlockConditions;
	public bool itemsTakenAreStolen; // if true, the items in the loot are stolen
	
	protected ConditionalDataDef condDataDef;
	
	protected float timeLastActivate;
	protected float animDuration;
	protected Inventory inventory;
	
	public static string PROP_IS_OPEN = "isOpen";
	
	void Awake() 
	{
		ID = generateID();		
		GameMgr.registerGameBehaviour(this);
		if (GetComponent<Animation>() != null && GetComponent<Animation>()[animOpen] != null)
		{
			// A 1.0 s clip gives 0.7 s, and a 0.2 s clip clamps to 0. The value is used both as
			// the delay before the GUI appears and as the lockout against repeated activation.
			animDuration = GetComponent<Animation>()[animOpen].length; // lock the animation for the entire length
			animDuration -= 0.3f;
			if (animDuration < 0) {
				animDuration = 0;
			}
		}
		
		condDataDef = new ConditionalDataDef();
		// The array itself is read with no null check, so it must be assigned. Null entries in it
		// are skipped.
		for (int i=0; i<unlockConditions.Length; ++i) {
			if (unlockConditions[i] != null) {
				condDataDef.addCondition(unlockConditions[i]);
			}
		}
	}
	
	public override void onGameInit(InitLevel level)
	{
		if (level == InitLevel.TWO)
		{
			// The inventory exists only from this point on. onGameTick, transferContents,
			// addContents and onGameSave all dereference it, so they depend on init level TWO
			// having run.
			inventory = this.gameObject.AddComponent<Inventory>();
			updateContents();
		}
	}
	
	public override void onGameTick()
	{
		// The highlight is switched off once the loot is empty. Nothing here turns it back on.
		if (objHilight != null && objHilight.active && inventory.isLootEmpty()) {
			GameUtil.setActiveState(objHilight, false);
		}
	}
	
	public void addContents(List<ItemInstance> listItems)
	{
		// Each item is added one unit at a time. An item with quantity 3 becomes three
		// addItemInstance calls, and each new unit gets fresh copies of the enhancements with the
		// same source and charges. Errors from addEnhancement are ignored.
		foreach (ItemInstance item in listItems) {
			for (int i=0; i<item.currentQuantity; ++i)
			{
				ItemInstance newItem = inventory.addItemInstance(item.def);
				foreach (ItemEnhancement itemEnh in item.listEnhancements) {
					string error;
					newItem.addEnhancement(new ItemEnhancement(itemEnh.defSrc, itemEnh.currentCharges), out error);
				}
			}			
		}
	}
	
	public void transferContents(Inventory inventoryDest)
	{
		// Gold is moved first and the chest's gold is then zeroed, so the amount is not counted
		// twice.
		inventoryDest.modifyGold(inventory.getGold());
		inventory.setGold(0);
		
		List<ItemInstance> listItems = inventory.getAllItems();
		foreach (ItemInstance item in listItems) {
			if (item.hasGuiPrefab()) {
				for (int i=0; i<item.currentQuantity; ++i)
				{
					ItemInstance newItem = inventoryDest.addItemInstance(item.def);
					foreach (ItemEnhancement itemEnh in item.listEnhancements) {
						string error;
						newItem.addEnhancement(new ItemEnhancement(itemEnh.defSrc, itemEnh.currentCharges), out error);
					}
				}			
			}
			// This removal also runs for items that fail the hasGuiPrefab check, so those leave
			// the chest without reaching inventoryDest.
			inventory.removeItemInstance(item);
		}
	}
	
	protected void updateContents()
	{
		if (hasDataTable())
		{
			DataTable dt = getDataTable();
			inventory.loadData(dt);
			
			bool lastOpen = dt.getBool(PROP_IS_OPEN);
			if (lastOpen) {
				// Passing false restores the open state and animation without sound or the delayed
				// GUI.
				open(false);
			}
		}
		else
		{
			// With no saved table the contents are generated. An unknown lootId leaves the chest
			// with no gold and no items.
			LootDef lDef = LootDefMgr.getLootDef(lootId);
			if (lDef != null)
			{
				inventory.setGold(lDef.generateGold());
				
				print ("loot chest gold: " + inventory.getGold());
				List<string> itemIdList = lDef.generateLootItemDefs();
				foreach (string itemId in itemIdList) {
					ItemDef itemDef = ItemDefMgr.getItemDef(itemId);
					inventory.addItemInstance(itemDef);
				}
			}
		}
	}
	
	public override void onGameSave()
	{
		DataTable dt = getDataTable();
		if (dt == null) {
			// Without a table nothing is saved, neither inventory nor open state.
			LogMgr.log (MyGameMgr.LOG_DATA, "*****Chest has no ID assignged!");
			return;
		}
		
		inventory.saveData(dt);
		dt.setBool(PROP_IS_OPEN, isOpen);
	}
	
	protected void open(bool wasActivated)
	{
		isOpen = true;
		if (GetComponent<Animation>() != null) {
			GetComponent<Animation>().CrossFade (animOpen);
		}
		
		if (wasActivated)
		{
			if (GetComponent<AudioSource>() != null)
				GetComponent<AudioSource>().Play();
			
			// showInventory is invoked by name after animDuration, so the GUI appears once the lid
			// animation is nearly done.
			Invoke ("showInventory", animDuration);
		}
	}
	
	public void onActivate() 
	{
		if (!condDataDef.isConditionsMet()) {
			MyGameMgr.getInstance().showMessage("The chest is sealed.");
			return;
		}
		
		if (!KeyLock.tryActivate(this.gameObject)) {
			return;
		}
		
		// timeLastActivate is set only when opening. Activations during the opening animation are
		// therefore ignored, which keeps them from showing the GUI alongside the delayed Invoke.
		if (Time.time - timeLastActivate < animDuration) {
			return;
		}
		
		print ("activate loot container: " + this.gameObject.name);
		if (!isOpen) {
			timeLastActivate = Time.time;
			open(true);
		}
		else {
			showInventory();
		}
	}
	
	protected void showInventory()
	{
		// A GuiInventoryLoot must exist in the scene. The game is paused and only loot-tagged GUI
		// elements stay visible.
		GuiInventoryLoot guiInv = (GuiInventoryLoot)FindObjectOfType(typeof(GuiInventoryLoot));
		guiInv.setInventory(inventory);
		guiInv.configure(this.gameObject.name, null, itemsTakenAreStolen);
		
		MyGameMgr.getInstance().pauseGame();
		SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_LOOT);
	}
}
