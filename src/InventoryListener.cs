/*
 * Told by an Inventory when items are added or removed and when equipment changes (the owning actor
 * updates its model and weapon; the quest manager checks item conditions).
 */
public interface InventoryListener
{
	void onItemAdded(ItemInstance itemInstance);
	void onItemRemoved(ItemInstance itemInstance);
	void onEquipped(ItemInstance itemInstance, Inventory.EquipSlot slot);
	void onUnequipped(ItemInstance itemInstance);
	void onEquipmentChanged();
}
