/*
 * Runs merchant trading with an NPC. initTrade stocks the shop inventory from the NPC's loot
 * definition and starts in buy mode, and the buy and sell mode events switch which inventory the
 * list shows. Selecting an item shows a Buy or Sell button priced with the matching gold factor.
 * Pressing it opens a confirmation dialog, and its confirm event carries the item back to
 * onBuyConfirm or onSellConfirm. Those methods move the gold and the item, remove the list element
 * and keep the selection at the same index. isDone is raised by the done command and cleared on
 * every mode change.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiInventoryTrade : GuiInventory
{
    public static GuiInventoryTrade instance;

    public SimpleGUIElement btnBuy;
    public SimpleGUIElement btnSell;

    public Inventory shopInventory;

    public SimpleGUIElement elemTradeValue;
    /// <summary>
    /// Set true only by the trade-done event; setMode resets it.
    /// </summary>
    public bool isDone = false;

    /// <summary>
    /// Holds one of the buy or sell command strings and is compared with ==. Before any mode is set
    /// it matches neither, so onSelect shows no price button.
    /// </summary>
    protected string tradeMode;
    protected GameActorNpc currentNpc;

    void Awake()
    {
        instance = this;
    }

    public override void  hideItemInfo()
    {
        txtBasicItemInfo.setText(string.Empty);
        txtBasicItemInfo2.setText(string.Empty);
        btnBuy.hide(false);
        btnSell.hide(false);
    }

    protected override void onSelect()
    {
        print("selection changed");
        // A pending confirmation dialog is closed whenever the selection changes, so it does not
        // stay open for the previous item.
        GuiConfirmDialog.instance.hide();

        if(currentSelection == null)
        {
            hideItemInfo();
        }
        else
        {
            ItemInstance item = (ItemInstance) currentSelection.getDataObject();

            if(item == null)
            {
                hideItemInfo();
            }
            else
            {
                print("selected item ID: " + item.def.id);
                txtBasicItemInfo.show(true);
                showItemInfo(item);

                // The buy price uses GOLD_FACTOR_BUY and the sell price uses GOLD_FACTOR_SELL,
                // matching what onBuyConfirm and onSellConfirm charge and pay.
                if(tradeMode == DialogOption.CMD_TRADE_MODE_BUY)
                {
                    btnBuy.show(false);
                    btnBuy.setLabelText("Buy\n" + item.getGoldValue(GuiInventory.GOLD_FACTOR_BUY) + " Credits");
                    btnSell.hide(false);
                }
                else if(tradeMode == DialogOption.CMD_TRADE_MODE_SELL)
                {
                    int itemValue = item.getGoldValue(GuiInventory.GOLD_FACTOR_SELL);
                    // Items with any questId are given a value of 0, which hides the Sell button,
                    // so quest items cannot be sold from this screen.
                    if(item.def.questId != null)
                    {
                        itemValue = 0;
                    }

                    btnBuy.hide(false);
                    if(itemValue == 0)
                    {
                        btnSell.hide(false);
                    }
                    else
                    {
                        btnSell.show(false);
                        btnSell.setLabelText("Sell\n" + itemValue + " Credits");
                    }
                }
            }
        }
    }

    /// <summary>
    /// The stock is rebuilt from scratch on every call. The shop is cleared, and each id produced
    /// by the merchant's loot definition adds one item instance.
    /// </summary>
    public void  initTrade (GameActorNpc actorNpc)
    {
        currentNpc = actorNpc;
        shopInventory.clear();
        setInventory(shopInventory);

        LootDef lootDef = LootDefMgr.getLootDef(actorNpc.merchantLootDefId);
        List<string> listItemDefIds = lootDef.generateLootItemDefs();
        foreach(string itemId in listItemDefIds)
        {
            shopInventory.addItemInstance(ItemDefMgr.getItemDef(itemId));
        }

        setMode(DialogOption.CMD_TRADE_MODE_BUY);
    }

    /// <summary>
    /// Clears the selection and hides both buttons. Callers in onEvent switch the inventory first
    /// and refresh the list afterwards.
    /// </summary>
    public void  setMode(string tradeMode)
    {
        this.tradeMode = tradeMode;
        this.isDone = false;

        myContainer.clearSelection();
        btnBuy.hide(true);
        btnSell.hide(true);
    }

    /// <summary>
    /// Any mode other than buy, including an unset mode, uses the sell factor.
    /// </summary>
    public override float getGoldFactor()
    {
        if(tradeMode == DialogOption.CMD_TRADE_MODE_BUY)
        {
            return GuiInventory.GOLD_FACTOR_BUY;
        }
        else
        {
            return GuiInventory.GOLD_FACTOR_SELL;
        }
    }

    /// <summary>
    /// In sell mode the list shows the player's own inventory. The item is removed from it, and its
    /// element is taken out of the list. Setting the old index again moves the selection to the
    /// entry that now occupies that slot.
    /// </summary>
    public void  onSellConfirm(ItemInstance item)
    {
        int currentSelectionIndex = myContainer.getSelectionIndex();
        GameActorPlayer.instance.inventory.modifyGold(item.getGoldValue(GuiInventory.GOLD_FACTOR_SELL));
        GameActorPlayer.instance.inventory.removeItemInstance(item);
        removeElementVertical(myContainer.getSelection());
        myContainer.setSelection(currentSelectionIndex);
        refreshPlayerMoney();
        refreshPlayerWeight();
    }

    public void  onBuyConfirm(ItemInstance item)
    {
        // An item already bought is no longer in the shop, so a repeated confirm does nothing.
        if(!shopInventory.containsItemInstance(item))
        {
            return;
        }

        // consumeGold returning false leaves both inventories untouched.
        if(!GameActorPlayer.instance.inventory.consumeGold(item.getGoldValue(GuiInventory.GOLD_FACTOR_BUY)))
        {
            MyGameMgr.getInstance().showMessage("Not enough Credits");
            return;
        }

        int currentSelectionIndex = myContainer.getSelectionIndex();
        // The player receives the whole stack quantity of the item's definition, not the shop
        // instance itself.
        GameActorPlayer.instance.inventory.addItemInstances(item.def, item.currentQuantity);
        shopInventory.removeItemInstance(item);
        removeElementVertical(myContainer.getSelection());
        myContainer.setSelection(currentSelectionIndex);
        refreshPlayerMoney();
        refreshPlayerWeight();
    }

    public override void  onEvent (SimpleGUIElement elem)
    {
        string elemData = elem.elemData1;

        // Order matters: the list source is swapped, then the mode resets the selection and
        // buttons, then the list is rebuilt from the new source.
        if(elemData == DialogOption.CMD_TRADE_MODE_BUY)
        {
            setInventory(shopInventory);
            setMode(DialogOption.CMD_TRADE_MODE_BUY);
            refreshContents();
        }
        else if(elemData == DialogOption.CMD_TRADE_MODE_SELL)
        {
            setInventory(GameActorPlayer.instance.inventory);
            setMode(DialogOption.CMD_TRADE_MODE_SELL);
            refreshContents();
        }
        else if(elemData == DialogOption.CMD_TRADE_DONE)
        {
            isDone = true;
        }
        else if(elemData == DialogOption.CMD_BUY)
        {
            hideItemInfo();
            // The selected item travels as the dialog's data object and comes back on the
            // CMD_BUY_CONFIRM element, which onBuyConfirm receives.
            GuiConfirmDialog.instance.showConfirmDialog(this, false, "Are you sure you want to purchase?",
                getCurrentSelection().getDataObject(), DialogOption.CMD_BUY_CONFIRM, DialogOption.CMD_TRADE_CANCEL);
        }
        else if(elemData == DialogOption.CMD_BUY_CONFIRM)
        {
            onBuyConfirm((ItemInstance) elem.getDataObject());
        }
        else if(elemData == DialogOption.CMD_SELL)
        {
            hideItemInfo();
            ItemInstance itemToSell = (ItemInstance) getCurrentSelection().getDataObject();
            GuiConfirmDialog.instance.showConfirmDialog(this, false, "Are you sure you want to sell?",
                getCurrentSelection().getDataObject(), DialogOption.CMD_SELL_CONFIRM, DialogOption.CMD_TRADE_CANCEL);
        }
        else if(elemData == DialogOption.CMD_SELL_CONFIRM)
        {
            onSellConfirm((ItemInstance) elem.getDataObject());
        }
        else if(elemData == DialogOption.CMD_TRADE_CANCEL)
        {
        }
    }
}
