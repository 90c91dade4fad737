/*
 * Holds a game object's gold and its item instances, tracks which instance sits in which equipment
 * slot, and tells registered listeners about additions, removals and equipment changes. Items
 * enter the list through addItemInstance or equip, and both go through ensureItemInstanceAdded, so
 * an instance is listed once and onItemAdded fires once for it. Items leave through
 * removeItemInstance, which unequips them first. As an AttributeModifier it sums attribute bonuses
 * over equipped items only. saveData writes gold and then each listed item under index-based keys,
 * and loadData clears everything and rebuilds the list and the slots from those keys.
 */
using System.Collections.Generic;
using UnityEngine;

public class Inventory : MonoBehaviour, AttributeModifier
{
	public static string PROP_INVENTORY_COUNT	= "InventoryCount";
	public static string PROP_INVENTORY_GOLD	= "InventoryGold";
	
	public enum EquipSlot
	{
		NONE,
		PRIMARY,
		SECONDARY,
		CHEST,
		WRISTS,
		HANDS,
		LEGS,
		FEET,
		SHOULDERS,
		HEAD,
		BACK,
		NECK,
		FINGER,
		SHIELD,
		RANGE,
		AMMO,
		SPELL
	}
	
	protected int gold = 0;
	
	/// <summary>
	/// Listeners are notified in registration order, and addListener skips duplicates.
	/// </summary>
	protected List<InventoryListener> listeners	= new List<InventoryListener>();
	protected List<ItemInstance> listItems		= new List<ItemInstance>();
	/// <summary>
	/// Maps each occupied slot to one instance; unequip removes the key, so an empty slot has no
	/// entry rather than a null value.
	/// </summary>
	protected Dictionary<EquipSlot, ItemInstance> slots = new Dictionary<EquipSlot, ItemInstance>();

	// temporary
	protected ItemInstance itemScratch			= null;
	protected float scratchfVal					= 0;
	
	private void Awake()
	{
	}
	
	public void clearItemId(string itemId)
	{
		// Iterates over a copy because removeItemInstance removes from listItems, and changing a
		// List inside its own foreach throws.
		List<ItemInstance> li = getAllItems();
		foreach (ItemInstance item in li)
		{
			if (item.def.id == itemId)
				removeItemInstance(item);
		}
		li.Clear();
	}
	
	public void clearItems()
	{
		List<ItemInstance> li = getAllItems();
		foreach (ItemInstance item in li)
		{
			removeItemInstance(item);
		}
		li.Clear();
	}
	
	public void clear()
	{
		// Does the same as clearItems and also resets gold to zero; loadData calls it so it starts
		// from an empty state.
		gold = 0;
		List<ItemInstance> li = getAllItems();
		foreach (ItemInstance item in li)
		{
			removeItemInstance(item);
		}
		li.Clear();
	}
	
	public int getGold()
	{
		return gold;
	}
	
	public void setGold(int amount)
	{
		gold = amount;
	}
	
	public void modifyGold(int amount)
	{
		// Clamps at zero: with 5 gold, modifyGold(-8) leaves 0 rather than -3.
		gold += amount;
		if (gold < 0)
			gold = 0;
	}
	
	public bool hasGold(int amount)
	{
		if (gold >= amount)
			return true;
		return false;
	}
	
	public bool consumeGold(int amount)
	{
		// Checks before spending: with 10 gold, consumeGold(4) leaves 6 and returns true, while
		// consumeGold(12) returns false and leaves 10.
		if (!hasGold(amount))
			return false;
		modifyGold(-amount);
		return true;
	}
	
	public bool consumeItemInstance(ItemInstance item)
	{
		if (item == null)
			return false;
			
		// Takes one unit. The last unit removes the whole instance, and a larger stack just
		// shrinks. A quantity of zero or below also removes the instance but reports false.
		if (item.currentQuantity == 1)
		{
			removeItemInstance(item);
			return true;
		}
		else if (item.currentQuantity > 1)
		{
			item.currentQuantity--;
			return true;
		}
		removeItemInstance(item);
		return false;
	}

	public bool isLootEmpty()
	{
		if (listItems.Count > 0)
		{
			foreach (ItemInstance itemInstance in listItems)
			{
				// Only items with a GUI prefab name count as loot, so a list holding only items
				// without one still reads as empty unless gold is above zero.
				if (itemInstance.hasGuiPrefab())
					return false;
			}
		}
		
		if (gold > 0)
			return false;

		return true;		
	}
	
	public int getItemCount()
	{
		return listItems.Count;
	}

	public void addListener(InventoryListener listener)
	{
		if (!listeners.Contains(listener))
			listeners.Add(listener);
	}
	
	public void removeListener(InventoryListener listener)
	{
		listeners.Remove(listener);
	}
	
	/// <summary>
	/// Calls addItemInstance once per unit, so the stacking rules apply to each unit and a quantity
	/// beyond the stack size spills into further instances; a zero or negative quantity adds
	/// nothing.
	/// </summary>
	public void addItemInstances(ItemDef def, int quantity)
	{
		for (int n = 0; n < quantity; n++)
		{
			addItemInstance(def);
		}
	}
	
	public ItemInstance addItemInstance(ItemDef def)
	{
		ItemInstance itemInstance = null;
		// Stackable definitions first look for the first stack of the same id that still has space
		// and add one unit to it; a new instance is created and registered only when no stack has
		// space.
		if (def.isStackable())
		{
			itemInstance = findAvailableItemStackById(def.id);
			if (itemInstance != null)
			{
				itemInstance.addQuantity(1);
				return itemInstance;
			}
		}
		
		itemInstance = def.createItemInstance();
		
		ensureItemInstanceAdded(itemInstance);
		return itemInstance;
	}
	
	public void addItemInstances(List<ItemDef> listDefs)
	{
		foreach (ItemDef def in listDefs)
		{
			addItemInstance(def);
		}
	}
	
	public bool containsItemInstance(ItemInstance itemInstance)
	{
		if (!listItems.Contains(itemInstance))
			return false;
		return true;
	}
	
	public void removeItemInstance(ItemInstance itemInstance)
	{
		// Instances not in the list are ignored, so no listener fires for them.
		if (!listItems.Contains(itemInstance))
			return;
		
		EquipSlot equipSlot = EquipSlot.NONE;
		bool found = false;
		// If the instance sits in more than one slot, only the last slot the loop finds is
		// unequipped.
		foreach(KeyValuePair<EquipSlot, ItemInstance> kvp in slots)
		{
			if (kvp.Value == itemInstance)
			{
				equipSlot = kvp.Key;
				found = true;
			}
		}
		
		// Because unequipping comes first, listeners see onUnequipped and onEquipmentChanged
		// before onItemRemoved.
		if (found)
			unequip(equipSlot);
		
		foreach (InventoryListener listener in listeners)
			listener.onItemRemoved(itemInstance);
				
		listItems.Remove(itemInstance);
		// Once the item leaves the inventory, its pooled GUI object is returned, if one was
		// fetched.
		itemInstance.releaseGuiPrefab();
	}
	
	/// <summary>
	/// Returns a new list, so callers can remove items while iterating over it.
	/// </summary>
	public List<ItemInstance> getAllItems()
	{
		List<ItemInstance> li = new List<ItemInstance>();
		foreach (ItemInstance itemInstance in listItems)
			li.Add(itemInstance);
		return li;
	}
	
	public List<ItemInstance> getAllWeaponWheelItems()
	{
		List<ItemInstance> li = new List<ItemInstance>();
		foreach (ItemInstance itemInstance in listItems)
		{
			if (itemInstance.weaponWheel)
				li.Add(itemInstance);
		}
		return li;
	}
	
	public ItemInstance getEquippedItem(EquipSlot slot)
	{
		// TryGetValue leaves the out value null when the slot is empty, so a missing slot returns
		// null on either path.
		itemScratch = null;
		if (slots.TryGetValue(slot, out itemScratch))
			return itemScratch;
		return null;
	}

	public List<ItemInstance> getEquippedItems()
	{
		List<ItemInstance> li = new List<ItemInstance>();
		foreach(KeyValuePair<EquipSlot, ItemInstance> kvp in slots)
		{
			li.Add(kvp.Value);
		}
		return li;
	}
	
	public List<ItemInstance> getUnequippedItems()
	{
		// Starts from a copy of all items and removes each equipped instance once.
		List<ItemInstance> li = getAllItems();
		foreach(KeyValuePair<EquipSlot, ItemInstance> kvp in slots)
		{
			li.Remove(kvp.Value);
		}
		return li;
	}

	public List<ItemInstance> getItemsByCategory(ItemDef.ItemCategory category)
	{
		List<ItemInstance> li = new List<ItemInstance>();
		foreach (ItemInstance itemInstance in listItems)
		{
			if (itemInstance.def.getCategory() == category)
				li.Add(itemInstance);
		}
		return li;
	}
	
	public List<ItemInstance> getItemsByType(ItemDef.ItemType type)
	{
		List<ItemInstance> li = new List<ItemInstance>();
		foreach (ItemInstance itemInstance in listItems)
		{
			if (itemInstance.def.type == type)
				li.Add(itemInstance);
		}
		return li;
	}
	
	public bool hasItemType(ItemDef.ItemType type)
	{
		foreach (ItemInstance itemInstance in listItems)
		{
			if (itemInstance.def.type == type)
				return true;
		}
		return false;
	}
	
	public ItemInstance findItembyId(string itemId)
	{
		foreach (ItemInstance itemInstance in listItems)
		{
			if (itemInstance.def.id == itemId)
				return itemInstance;
		}
		return null;
	}

	public ItemInstance findItemByType(ItemDef.ItemType itemType)
	{
		foreach (ItemInstance itemInstance in listItems)
		{
			if (itemInstance.def.type == itemType)
				return itemInstance;
		}
		return null;
	}
	
	public ItemInstance findAvailableItemStackById(string itemId)
	{
		foreach (ItemInstance itemInstance in listItems)
		{
			if (itemInstance.def.id == itemId && itemInstance.hasStackSpace())
				return itemInstance;
		}
		return null;
	}
	
	/// <summary>
	/// Sums quantities over every instance with the id, so split stacks of 3 and 2 give 5.
	/// </summary>
	public int getTotalQuantity(string itemId)
	{
		int qty = 0;
		foreach (ItemInstance itemInstance in listItems)
		{
			if (itemInstance.def.id == itemId)
				qty += itemInstance.currentQuantity;
		}
		return qty;
	}
	
	public void equip(ItemInstance itemInstance, EquipSlot slot)
	{
		if (itemInstance == null)
		{
			print("Tried to equip null item instance!!!!");
			return;
		}
		
		if (slot == EquipSlot.NONE)
		{
			print("Tried to equip item instance in slot NONE!!!");
			return;
		}
		
		ItemInstance currentItemInstance = null;
		// Equipping the same instance again in the same slot does nothing and sends no
		// notifications.
		if (slots.TryGetValue(slot, out currentItemInstance) && itemInstance == currentItemInstance)
			return;
		
		// Equipping an instance that is not yet listed adds it to the inventory and fires
		// onItemAdded before the equip notifications.
		ensureItemInstanceAdded(itemInstance);
		// Clearing the slot first lets slots.Add succeed, since Add throws on an existing key. As
		// a result, listeners get onUnequipped for the old item and onEquipmentChanged twice in
		// all.
		unequip(slot);
		slots.Add(slot, itemInstance);

		foreach (InventoryListener listener in listeners)
			listener.onEquipped(itemInstance, slot);
		foreach (InventoryListener listener in listeners)
			listener.onEquipmentChanged();
	}
	
	public void unequip(EquipSlot slot)
	{
		ItemInstance itemInstance = null;
		if (slots.TryGetValue(slot, out itemInstance))
		{
			foreach (InventoryListener listener in listeners)
				listener.onUnequipped(itemInstance);
		}
		// onEquipmentChanged fires even when the slot was already empty.
		slots.Remove(slot);
		foreach (InventoryListener listener in listeners)
			listener.onEquipmentChanged();
	}
	
	public bool isEquipped(ItemInstance itemInstance)
	{
		if (slots.ContainsValue(itemInstance))
			return true;
		return false;
	}
	
	public EquipSlot getItemInstanceEquipSlot(ItemInstance itemInstance)
	{
		foreach(KeyValuePair<EquipSlot, ItemInstance> kvp in slots)
		{
			if (kvp.Value == itemInstance)
				return kvp.Key;
		}
		// NONE also means "not equipped", and saveData stores it for unequipped items.
		return EquipSlot.NONE;
	}
	
	public float getModifyValue(Attribute.AttributeId attId)
	{
		scratchfVal = 0;
		foreach(KeyValuePair<EquipSlot, ItemInstance> kvp in slots)
			scratchfVal += kvp.Value.getModifyValue(attId);
		return scratchfVal;
	}
	
	protected void ensureItemInstanceAdded(ItemInstance itemInstance)
	{
		if (!listItems.Contains(itemInstance))
		{
			listItems.Add(itemInstance);
			foreach (InventoryListener listener in listeners)
				listener.onItemAdded(itemInstance);
		}
	}
	
	public float getTotalWeight()
	{
		scratchfVal = 0;
		foreach(ItemInstance item in listItems)
			scratchfVal += item.def.weight * item.currentQuantity;
		return scratchfVal;
	}
	
	public float getTotalArmor()
	{
		scratchfVal = 0;
		foreach(KeyValuePair<EquipSlot, ItemInstance> kvp in slots)
		{
			// Sums def.power of equipped items whose definition is armor; weapons and other
			// equipped items are skipped.
			if (kvp.Value.def.isArmor())
				scratchfVal += kvp.Value.def.power;
		}
		return scratchfVal;
	}
	
	protected string getBaseDataId(int index, string suffix)
	{
		// Index 2 with suffix "quantity" gives "Item.2.quantity".
		return "Item."+index+"."+suffix;
	}
	
	public void saveData(DataTable dt)
	{
		dt.setInt(PROP_INVENTORY_GOLD, gold);
		dt.setInt(PROP_INVENTORY_COUNT, listItems.Count);
		int n = 0;
		foreach (ItemInstance itemInstance in listItems)
		{
			dt.setString(getBaseDataId(n, "id"), itemInstance.def.id);
			dt.setInt(getBaseDataId(n, "quantity"), itemInstance.currentQuantity);
			dt.setInt(getBaseDataId(n, "energy"), itemInstance.currentEnergy);
			dt.setInt(getBaseDataId(n, "tech"), itemInstance.currentTechLevel);
			dt.setBool(getBaseDataId(n, "wheel"), itemInstance.weaponWheel);
			// The slot is stored as the enum's integer, NONE for unequipped items, and loadData
			// casts it back.
			dt.setInt(getBaseDataId(n, "slot"), (int)getItemInstanceEquipSlot(itemInstance));

			// Enhancements are written under consecutive indices enhance0, enhance1 and so on,
			// each with a matching enhanceCharges key.
			for (int i = 0; i < itemInstance.listEnhancements.Count; i++)
			{
				dt.setString(getBaseDataId(n, "enhance"+i), itemInstance.listEnhancements[i].defSrc.id);
				dt.setInt(getBaseDataId(n, "enhanceCharges"+i), itemInstance.listEnhancements[i].currentCharges);
			}

			n++;
		}
	}
	
	public void loadData(DataTable dt)
	{
		// clear() fires removal and unequip notifications for the current items before the saved
		// ones are rebuilt.
		clear ();

		gold = dt.getInt(PROP_INVENTORY_GOLD, 0);
		int count = dt.getInt(PROP_INVENTORY_COUNT, 0);
		
		for (int n = 0; n < count; n++)
		{
			string id = dt.getString(getBaseDataId(n, "id"));
			ItemInstance itemInstance = ItemDefMgr.getItemDef(id).createItemInstance();
			itemInstance.currentQuantity = dt.getInt(getBaseDataId(n, "quantity"));
			itemInstance.currentEnergy = dt.getInt(getBaseDataId(n, "energy"));
			itemInstance.currentTechLevel = dt.getInt(getBaseDataId(n, "tech"));
			itemInstance.weaponWheel = dt.getBool(getBaseDataId(n, "wheel"), false);
			EquipSlot slot = (EquipSlot)dt.getInt(getBaseDataId(n, "slot"));
			
			// Reads as many enhancement keys as the definition has slots and skips indices with no
			// saved key; missing charges default to -1.
			for (int i = 0; i < itemInstance.def.enhancementSlots; i++)
			{
				string s1 = getBaseDataId(n, "enhance"+i);
				string s2 = getBaseDataId(n, "enhanceCharges"+i);
				if (dt.hasKey(s1))
				{
					string enhanceId = dt.getString(s1, null);
					if (enhanceId != null)
					{
						string status;
						itemInstance.addEnhancement(new ItemEnhancement(ItemDefMgr.getItemDef(enhanceId), dt.getInt(s2, -1)), out status);
					}
				}
			}

			// Equipped items are added through equip, which also lists them; the rest are only
			// listed.
			if (slot != EquipSlot.NONE)
				equip(itemInstance, slot);
			else
				ensureItemInstanceAdded(itemInstance);
		}
	}
}
