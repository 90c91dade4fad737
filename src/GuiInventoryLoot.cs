/*
 * Shows another inventory as a loot list and moves its gold and items into the player's inventory
 * when the player takes them. configure sets the title, the optional pickpocket target and the
 * stolen flag before the list is shown, and preShowContents and postShowContents rebuild the list
 * and select its first entry. onEvent handles taking one entry, taking everything, and confirming
 * a world loot pickup. When a pickpocket target is set, each take first runs detection rolls, and
 * being caught closes the window with nothing transferred. After a transfer the list is rebuilt,
 * and the window closes itself once no loot is left.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiInventoryLoot : GuiInventory
{
    /// <summary>
    /// Assigned in Awake, so the most recently awakened loot window is the one reached through this
    /// static.
    /// </summary>
    public static GuiInventoryLoot instance;

    public SimpleQuad backgroundQuad;
    public SimpleText txtTitle;
    public bool  itemsTakenAreStolen;
    public AudioClip clipCoins;

    /// <summary>
    /// Null means looting a container, where checkPickpocketDetected rolls nothing and always
    /// reports not caught.
    /// </summary>
    protected GameActor  pickPocketTarget;

    void Awake()
    {
        instance = this;

        // An AudioSource is added only when none is attached, so a second one is not stacked onto
        // an object that already has one.
        if(GetComponent<AudioSource>() == null)
        {
            gameObject.AddComponent(typeof(AudioSource));
        }
    }

    public override void  onInit ()
    {
    }

    /// <summary>
    /// Pass null as pickPocketTarget for ordinary containers. itemsTakenAreStolen is only stored
    /// here and is not read by the shown transfer code.
    /// </summary>
    public void  configure (string title, GameActor pickPocketTarget, bool  itemsTakenAreStolen)
    {
        this.pickPocketTarget = pickPocketTarget;
        this.itemsTakenAreStolen = itemsTakenAreStolen;
        txtTitle.setText(title);
    }

    public override void  hideItemInfo ()
    {
        txtBasicItemInfo.setText(string.Empty);
        txtBasicItemInfo2.setText(string.Empty);
        actionContainer.hide(false);
    }

    /// <summary>
    /// A selected element with no ItemInstance data stands for the gold entry, so the text shows
    /// the source inventory's gold total instead of item details.
    /// </summary>
    protected override void onSelect ()
    {
        if(currentSelection == null)
        {
            hideItemInfo();
        }
        else
        {
            playSelectSound();

            ItemInstance item = (ItemInstance) currentSelection.getDataObject();

            if(item == null)
            {
                txtBasicItemInfo.setText(inventoryToDisplay.getGold().ToString() + " Credits");
                txtBasicItemInfo.show(false);
            }
            else
            {
                showItemInfo(item);
            }

            actionContainer.show(false);
            actionContainer.layout();
        }
    }

    public void playCoinsSound()
    {
        SoundPoolMgr.instance.playClip(gameObject, clipCoins);
    }

    public void playTakeSound()
    {
        SoundPoolMgr.instance.playClip(gameObject, MyGameMgr.getInstance().clipTake);
    }

    public override void  onEvent (SimpleGUIElement elem)
    {
        if(elem.elemData1 == "TakeItem")
        {
            // Taking a single entry costs exactly one detection roll.
            if(checkPickpocketDetected(1))
            {
                // The selection is cleared before the window closes so no element stays selected.
                myContainer.setSelection(-1);
                closeLootGui();
            }
            else
            {
                ItemInstance item = (ItemInstance) currentSelection.getDataObject();
                if(item == null)
                {
                    // The gold entry moves the whole amount at once, and the source is zeroed
                    // afterwards so the gold cannot be taken twice.
                    GameActorPlayer.instance.inventory.modifyGold(inventoryToDisplay.getGold());
                    inventoryToDisplay.setGold(0);
                    playCoinsSound();
                }
                else
                {
                    // The stack is copied one unit at a time: for a quantity of 3, addItemInstance
                    // runs three times, and each new instance gets fresh copies of every
                    // enhancement with its current charges. Errors from addEnhancement are
                    // discarded.
                    for(int x=0; x<item.currentQuantity; x++)
                    {
                        ItemInstance takenItem = GameActorPlayer.instance.inventory.addItemInstance(item.def);
                        foreach(ItemEnhancement enhance in item.listEnhancements)
                        {
                            string errorStr;
                            takenItem.addEnhancement(new ItemEnhancement(enhance.defSrc, enhance.currentCharges), out errorStr);
                        }
                    }

                    // The source instance is removed only after all of its copies exist in the
                    // player's inventory.
                    inventoryToDisplay.removeItemInstance(item);
                    playTakeSound();
                }
                // The selected element belonged to the removed entry, so the selection is dropped
                // before the list is rebuilt.
                currentSelection = null;
                refreshContents();

                if(inventoryToDisplay.isLootEmpty())
                {
                    myContainer.setSelection(-1);
                    closeLootGui();
                }
                else
                {
                    myContainer.setSelection(0);
                }
            }
        }
        else if(elem.elemData1 == "TakeAll")
        {
            // The gold counts as one entry and each item instance as one more, and this total is
            // the number of detection rolls. For example, 50 gold and 3 items give 4 rolls, so
            // taking everything is riskier than taking one entry.
            int takenItemCount = 0;

            int takenGold = inventoryToDisplay.getGold();
            if(takenGold > 0)
            {
                takenItemCount++;
            }

            List<ItemInstance> takenItems = inventoryToDisplay.getAllItems();
            takenItemCount += takenItems.Count;

            if(checkPickpocketDetected(takenItemCount))
            {
                myContainer.setSelection(-1);
                closeLootGui();
            }
            else
            {
                // Only one sound plays for the whole transfer: coins when any gold is taken,
                // otherwise the take sound.
                if(takenGold > 0)
                {
                    playCoinsSound();
                }
                else
                {
                    playTakeSound();
                }

                GameActorPlayer.instance.inventory.modifyGold(takenGold);
                inventoryToDisplay.setGold(0);

                foreach(ItemInstance item in takenItems)
                {
                    // Items without a GUI prefab are still removed from the source below, but
                    // nothing is added to the player for them.
                    if(item.hasGuiPrefab())
                    {
                        takenItemCount++;
                        for(int x=0; x<item.currentQuantity; x++)
                        {
                            ItemInstance takenItem = GameActorPlayer.instance.inventory.addItemInstance(item.def);
                            foreach(ItemEnhancement enhance in item.listEnhancements)
                            {
                                string errorStr;
                                takenItem.addEnhancement(new ItemEnhancement(enhance.defSrc, enhance.currentCharges), out errorStr);
                            }
                        }
                    }

                    inventoryToDisplay.removeItemInstance(item);
                }

                currentSelection = null;
                refreshContents();

                if(inventoryToDisplay.isLootEmpty())
                {
                    myContainer.setSelection(-1);
                    closeLootGui();
                }
                else
                {
                    myContainer.setSelection(0);
                }
            }
        }
        else if(elem.elemData1 == "ConfirmLootWorld")
        {
            // The element's data object is cast to LootWorld, so it must hold a LootWorld when it
            // is not null.
            object objTemp = elem.getDataObject();
            if(objTemp != null)
            {
                LootWorld loot = (LootWorld) objTemp;
                if(loot != null)
                {
                    loot.takeItem();
                }
            }
        }
    }

    /// <summary>
    /// Runs up to numChecks independent detection rolls and stops at the first one that returns an
    /// actor on the friendly layer. That catch lowers reputation by 100 through
    /// modifyReputationWithMax, with 299 as its second argument, shows a message and returns true.
    /// With no target, or with numChecks 0, it returns false.
    /// </summary>
    protected bool  checkPickpocketDetected (int numChecks)
    {
        if(pickPocketTarget != null)
        {
            for(int x=0; x<numChecks; x++)
            {
                GameActor detected = GameActorPlayer.instance.checkDetected();
                if(detected != null && detected.gameObject.layer == MyGameMgr.LAYER_FRIENDLY)
                {
                    GameActorPlayer.instance.modifyReputationWithMax(-100, 299);
                    MyGameMgr.getInstance().showMessage("You were caught!");
                    return true;
                }
            }
        }

        return false;
    }

    public override void preShowContents(SimpleGUIContainer container)
    {
        // This runs before the list appears. It resets the category filter to -1 and rebuilds the
        // contents, so the list reflects the inventory passed to configure.
        Debug.Log("preShowContents: Equip");
        configFilterTarget();
        setFilterCategory(-1);
        refreshContents();
        MyGameMgr.getInstance().hidePlayerModelGui();
    }

    public override void preHideContents(SimpleGUIContainer container)
    {
        Debug.Log("preHideContents: Equip");
        // Any selection animation is stopped and the selection cleared, so it does not carry over
        // to the next time the window opens.
        if(currentSelection != null)
        {
            currentSelection.stopAnimation();
            currentSelection = null;
        }
    }

    public override void postShowContents(SimpleGUIContainer container)
    {
        // An empty loot inventory leaves nothing selected, so no action buttons appear.
        if(!inventoryToDisplay.isLootEmpty())
        {
            myContainer.setSelection(0);
        }
    }

    public override void onRefreshContents()
    {
    }

    /// <summary>
    /// Returns to the elements tagged for the game GUI and resumes the game if it was paused while
    /// looting.
    /// </summary>
    protected void closeLootGui ()
    {
        SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_GAME);
        if(GameMgr.instance.isGamePaused())
        {
            GameMgr.instance.unpauseGame();
        }
    }
}
