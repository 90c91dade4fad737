/*
 * Sells special bundles from a shop inventory stocked by a fixed loot definition id and grants
 * each bundle's use effects when the purchase is confirmed. Selecting an entry shows its name and
 * effect descriptions. Buy opens a confirmation dialog, and its confirm event routes the item to
 * onBuyConfirm. There the game is saved, and then each use effect either adds items whose
 * definition matches the effect id or activates a game effect with that id.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiInventoryTradeSpecial : GuiInventory
{
    public static GuiInventoryTradeSpecial instance;

    public SimpleGUIElement btnBuy;

    public Inventory shopInventory;

    public SimpleGUIElement elemTradeValue;

    void Awake()
    {
        instance = this;
        // The list is bound to the shop inventory on wake, so it has a source before init fills
        // it.
        setInventory(shopInventory);
    }

    public override void  hideItemInfo()
    {
        txtBasicItemInfo.setText(string.Empty);
        txtBasicItemInfo2.setText(string.Empty);
        elemTradeValue.hide(false);
        btnBuy.hide(false);
    }

    protected override void onSelect()
    {
        print("selection changed");
        GuiConfirmDialog.instance.hide();

        if(currentSelection == null)
        {
            hideItemInfo();
        }
        else
        {
            ItemInstance item = (ItemInstance) currentSelection.getDataObject();
            print("selected item ID: " + item.def.id);

            btnBuy.show(false);

            // The info text is the item name followed by one line per use-effect description.
            string itemInfo = item.def.name;

            if(item.def.hasUseEffects())
            {
                foreach(UseEffect effectDef in item.def.useEffects)
                {
                    itemInfo += "\n" + effectDef.getDesc();
                }
            }

            txtBasicItemInfo.setText(itemInfo);
            txtBasicItemInfo.show(false);
        }
    }

    /// <summary>
    /// Each call clears the shop and restocks it with one instance per item id generated by the
    /// loot definition.
    /// </summary>
    public void  init ()
    {
        shopInventory.clear();
        setInventory(shopInventory);

        LootDef lootDef = LootDefMgr.getLootDef("IAP");
        List<string> listItemDefIds = lootDef.generateLootItemDefs();
        foreach(string itemId in listItemDefIds)
        {
            shopInventory.addItemInstance(ItemDefMgr.getItemDef(itemId));
        }
    }

    public void  onBuyConfirm(ItemInstance item)
    {
        // The save happens before anything is granted.
        GameState.saveGame(GameConfig.activeSlotIndex);

        int currentSelectionIndex = myContainer.getSelectionIndex();

        if(item.def.hasUseEffects())
        {
            foreach(UseEffect effectDef in item.def.useEffects)
            {
                // Each effect id is looked up as an item definition first, and effectLevel then
                // acts as a count: an effect level of 5 adds 5 of that item. Otherwise the id is
                // treated as an effect definition, and a GameEffect is created at that level and
                // activated.
                ItemDef usableItemDef = ItemDefMgr.getItemDef(effectDef.effectId);
                if(usableItemDef != null)
                {
                    GameActorPlayer.instance.inventory.addItemInstances(usableItemDef, effectDef.effectLevel);
                }
                else
                {
                    GameEffect gameEffect = GameEffect.createGameEffectInstance(EffectDefMgr.getEffectDef(effectDef.effectId));
                    gameEffect.effectLevel = effectDef.effectLevel;
                    gameEffect.onActivate();
                }
            }
        }
        else
        {
            // A bundle with no use effects stops here, so no success message is shown and the
            // selection is not restored.
            print("invalid IAP item definition");
            return;
        }

        string message = "Purchase successful: \n" + item.def.name;

        // The quantity suffix is added only for stacks larger than 1.
        if(item.currentQuantity > 1)
        {
            message += "(" + item.currentQuantity + ")";
        }

        MyGameMgr.getInstance().showMessage(message, 3f);

        myContainer.setSelection(currentSelectionIndex);
        refreshPlayerMoney();
        refreshPlayerWeight();
    }

    public override void  onEvent (SimpleGUIElement elem)
    {
        string elemData = elem.elemData1;

        if(elemData == DialogOption.CMD_TRADE_DONE)
        {
            // Leaving the shop shows only the menu tabs and inventory elements.
            SimpleGUI.instance.showOnlyElementsWithTags("GuiMenuTabs", "GuiInventory");
        }
        else if(elemData == DialogOption.CMD_BUY)
        {
            MyGameMgr.getInstance().showMessage("Please Wait");

            if(Application.isEditor)
            {
                GuiConfirmDialog.instance.showConfirmDialog(this, false, "Are you sure you want to purchase?",
                    getCurrentSelection().getDataObject(), DialogOption.CMD_BUY_CONFIRM, DialogOption.CMD_TRADE_CANCEL);
            }
            else
            {
                GuiConfirmDialog.instance.showConfirmDialog(this, false, "Are you sure you want to purchase?",
                    getCurrentSelection().getDataObject(), DialogOption.CMD_BUY_CONFIRM, DialogOption.CMD_TRADE_CANCEL);
            }
        }
        else if(elemData == DialogOption.CMD_BUY_CONFIRM)
        {
            onBuyConfirm((ItemInstance) elem.getDataObject());
        }
        else if(elemData == DialogOption.CMD_TRADE_CANCEL)
        {
        }
    }
}
