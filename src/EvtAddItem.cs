/*
 * Cutscene event that grants the player gold, a quantity of one item, or both. It can equip the
 * item and log a message for each grant, then completes.
 */
using UnityEngine;

public class EvtAddItem : CutSceneEvent 
{
    public    int    giveGold = 0;
    protected string itemId = null;
    protected bool   autoEquip = false;
    protected bool   showMessage = false;
    protected int    quantity = 1;

    public static EvtAddItem create(int giveGold, string itemId, int quantity, bool autoEquip, bool showMessage)
    {
        EvtAddItem evt = (EvtAddItem)ScriptableObject.CreateInstance(typeof(EvtAddItem));
        evt.giveGold = giveGold;
        evt.itemId = itemId;
        evt.quantity = quantity;
        evt.autoEquip = autoEquip;
        evt.showMessage = showMessage;
        return evt;
    }

    public override void onActivate(CutScene cs)
    {
        // Any nonzero amount, negative included, goes to modifyGold and is logged as given.
        if (giveGold != 0)
        {
            GameActorPlayer.instance.inventory.modifyGold(giveGold);

            if (showMessage)
            {        
                GameEventLog.instance.onGameEvent("Received Gold: " + giveGold, 3.0f);
            }
        }
        // Each unit is added as a separate instance, so a quantity of 3 calls addItemInstance
        // three times. A quantity of zero adds nothing but still reaches the equip and message
        // steps.
        if (Util.isValid(itemId)) 
        {

            // Give 'em the goods!
            for (int i = 0; i < quantity; i++)
                GameActorPlayer.instance.inventory.addItemInstance(ItemDefMgr.getItemDef(itemId));

            if (autoEquip)
            {
                // Equip the item
                ItemInstance itemInst = GameActorPlayer.instance.inventory.findItembyId(itemId);
                Inventory.EquipSlot slot = ItemDefMgr.getEquipSlotFromItemType(itemInst.def.type);
                // Items whose type maps to EquipSlot.NONE are added but left unequipped.
                if (slot != Inventory.EquipSlot.NONE)
                {
                    GameActorPlayer.instance.inventory.equip(itemInst, slot);                
                }
            }

            if (showMessage)
            {
                // The message shows the item definition's name, not the id, and leaves out the
                // quantity.
                GameEventLog.instance.onGameEvent("Received Item:\n" + ItemDefMgr.getItemDef(itemId).name, 3.0f);
            }
        }

        setComplete();
    }
}
