/*
 * Main equipment screen for the player's inventory. Selecting an item shows its info and fills the
 * action container with only the buttons that fit it: equip or unequip, link, enchant, read and
 * drop. onEvent handles those buttons by name, through elemData1. Dropping asks for confirmation,
 * removes the entry in place and spawns a world item near the player. Enhancing hands the item
 * over to the GuiInventoryEnhance panel.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

//===================================================
public class GuiInventoryEquip : GuiInventory
{
    public SimpleGUIElement btnEquip, btnUnequip, btnLink, btnEnchant, btnRead, btnDrop;
    public SimpleGUIContainer linkContainer, linkHideContainer;
    public GuiInventoryEnhance inventoryEnhance;

    //-------------------------------------------------------
    public override void onInit()
    {
        // This view always shows the player's own inventory, which also turns on equipped-first
        // sorting.
        setInventory(GameActorPlayer.instance.inventory);
    }

    //-------------------------------------------------------
    protected override void onSelect()
	{
		if (currentSelection == null)
		{
			hideItemInfo();
		}
		else
		{
            if (filterContainer != null)
            {
                // The filter buttons and the action buttons share screen space, so filters are
                // hidden while an item is selected.
                filterContainer.hide(false);
            }
            

            //hide all action buttons before
            actionContainer.clearChildren(true, SimpleGUI.instance.transform);

			ItemInstance item = ((ItemInstance)currentSelection.getDataObject());
			showItemInfo(item);

            playSelectSound();

            if (item == null)
            {
                print("selected gold bag");
            }
            else
            {
                print("selected item ID: " + item.def.id);

                //show/hide action buttons based on item type/category

                //item can be equipped?
                Inventory.EquipSlot slot;
				// Equip, unequip, link and enchant buttons are offered only for item types that
				// map to an equip slot.
				slot = ItemDefMgr.getEquipSlotFromItemType(item.def.type);

                if (slot != Inventory.EquipSlot.NONE)
                {
					if (inventoryToDisplay.isEquipped(item))
					{
						actionContainer.addChildElement(btnUnequip);
					}
					else
					{
						actionContainer.addChildElement(btnEquip);
					}
					
                    // Only items that can be linked
                    if (item.def.isWeapon())
                    {
                        //change the link/unlink based on the item status
                        updateQuickWeaponText(item);
                        actionContainer.addChildElement(btnLink);
                    }

                    if(item.def.isEnhanceable())
                    {
					    actionContainer.addChildElement(btnEnchant);
                    }
                }
				else if (item.def.isLinkable())
				{
					// A item that can be linked but not equipped
				}

                if (item.def.type == ItemDef.ItemType.BOOK)
                {
                    actionContainer.addChildElement(btnRead);
                }

                // A null data object means the money bag was selected: its info is shown but no
                // buttons are added.
                if (item.def.isDestroyable())
                {
                    actionContainer.addChildElement(btnDrop);
                }

                actionContainer.show(false);
                // Buttons are laid out after they have all been added, so they are packed in the
                // order added.
                actionContainer.layout();
            }
		}
	}

	/// <summary>
	/// The same link button toggles; its label shows the action it will perform given the item's
	/// current weaponWheel flag.
	/// </summary>
	protected void updateQuickWeaponText( ItemInstance item )
	{
		if (item.weaponWheel == true)
		{
			btnLink.setLabelText("UNLINK");
		}
		else
		{
			btnLink.setLabelText("LINK");
		}
	}

	/// <summary>
	/// Highlights are refreshed for every entry, because equipping one item can unequip another in
	/// the same slot.
	/// </summary>
	protected void updateHilights()
	{
		List<SimpleGUIElement> list = myContainer.getChildren();
		
		foreach (SimpleGUIElement elem in list)
		{
            SimpleObject simpleObj = (SimpleObject)elem;
			ItemInstance itemInst = (ItemInstance)simpleObj.getDataObject();
			
			if (itemInst != null)
			{
				if (inventoryToDisplay.isEquipped(itemInst))
				{
					simpleObj.setHightlight(true);
				}
				else
				{
					simpleObj.setHightlight(false);
				}
			}
		}
	}

    //-------------------------------------------------------
    public override void onEvent(SimpleGUIElement elem)
	{
		if (elem.elemData1 == "EquipItem")
		{
			ItemInstance item = (ItemInstance)currentSelection.getDataObject();
			//unequip item in same slot, remove stats from player

			GameActorPlayer.instance.equipItem(item);
			// After equipping, the player's trail renderers are hidden, and onSelect then rebuilds
			// the buttons so that Equip becomes Unequip.
			GameUtil.hideAllTrailRenderers(GameActorPlayer.instance.getModel().gameObject);
			refreshPlayerWeight();		
			refreshPlayerArmor();

			onSelect();
			updateHilights();
		}
		else if (elem.elemData1 == "UnequipItem")
		{
			ItemInstance item = (ItemInstance)currentSelection.getDataObject();

			GameActorPlayer.instance.unequipItem(item);			
			refreshPlayerWeight();
			refreshPlayerArmor();

			onSelect();

			// Only the current entry loses its highlight; no other entry's equipped state changes
			// when unequipping.
			SimpleObject simpleObj = (SimpleObject)currentSelection;
			simpleObj.setHightlight(false);					
		}
		else if (elem.elemData1 == "DropItem")
		{
			ItemInstance item = (ItemInstance)currentSelection.getDataObject();

			//item could be gold
			if (item != null)
			{
				if (item.def.isDestroyable() == true)
				{
					// Require player dialog and confirmation
					GuiConfirmDialog.instance.showConfirmDialog(this, false, "Drop this item?", null, "DropItemConfirm", "DropCancel", 1.0f);
				}
				else
				{
					MyGameMgr.getInstance().showMessage("You cannot drop a quest item.");
				}
			}
		}
		else if (elem.elemData1 == "DropItemConfirm")
		{
			ItemInstance item = (ItemInstance)currentSelection.getDataObject();
		
			GameActorPlayer.instance.inventory.removeItemInstance(item);

            // The index is kept so that after the entry is removed and the rest slide up, the item
            // that took its place becomes selected.
            int posSelection =  myContainer.getSelectionIndex();

			removeElementVertical(myContainer.getSelection());

            myContainer.setSelection( posSelection );

			refreshPlayerWeight();
			refreshPlayerArmor();
				
			//actually create a copy of that item in the scene
			//"item" can now never be gold, as gold is always consumed, not dropped.

			Transform camTransform = CameraMgr.instance.camMain.transform;

			Vector3 dropPoint = Vector3.zero;
			  			
			// The item spawns one unit in front of the player and 1.5 units up, and the stack's
			// quantity is carried over to the world item.
			dropPoint = GameActorPlayer.instance.myTransform.position + GameActorPlayer.instance.myTransform.forward;

			dropPoint += 1.5f * Vector3.up;
            
            GameObject go = MyGameMgr.createWorldItem(item.def, dropPoint, Quaternion.identity);
            go.GetComponent<WorldItem>().quantity = item.currentQuantity;

			MountInfo.configureWorldIfExists(go);

			MyGameMgr.dropWorld(go);
		}
		else if (elem.elemData1 == "DropCancel")
		{			
			onSelect();
		}
        else if (elem.elemData1 == "WeaponWheel")
        {
			ItemInstance item = (ItemInstance)currentSelection.getDataObject();
			
            GameActorPlayer.instance.onToggleWeaponWheel( item );

			updateQuickWeaponText( item );

        }      
		else if ( (elem.elemData1 == "LinkItem") || (elem.elemData1 == "Link") )
		{
		}
		else if (elem.elemData1 == "EnchantItem")
		{
            ItemInstance itemToEnchant = (ItemInstance)currentSelection.getDataObject();
            if ( itemToEnchant.def.isEnhanceable() == false ) {
                return;
            }

            // Tech level stops at 10: an item at 9 can go up to 10, after which every further
            // attempt only shows the max message.
            if ( itemToEnchant.currentTechLevel >= 10 ){
                MyGameMgr.getInstance().showMessage("Max Tech Level Reached");
                return;
            }

            if ( inventoryToDisplay.findItembyId("Blueprint") == null ){
                MyGameMgr.getInstance().showMessage("You need a blueprint.");
                return;
            }

            itemToEnchant.currentTechLevel++;
            // Each upgrade consumes one "Blueprint" item from the displayed inventory.
            inventoryToDisplay.consumeItemInstance( inventoryToDisplay.findItembyId("Blueprint") );
            showItemInfo( itemToEnchant );
            MyGameMgr.getInstance().showMessage("Weapon Upgraded");
		}
        else if (elem.elemData1 == "ReadItem")
        {
            ItemInstance item = (ItemInstance)currentSelection.getDataObject();

            // A book's def.data holds the journal entry id that the read panel opens.
            GuiReadPanel.instance.setJournalEntryId(item.def.data);

            SimpleGUI.instance.showOnlyElementsWithTags("GuiMenuTabs", "GuiRead");

        }
        else if (elem.elemData1 == "EnhanceItem")
        {
            ItemInstance item = (ItemInstance)currentSelection.getDataObject();
            if (item != null && item.def.isEnhanceable())
            {
                // The enhance panel is configured before its tab is shown, so its gem list and
                // target are ready when it rebuilds.
                inventoryEnhance.configure(item);
                SimpleGUI.instance.showOnlyElementsWithTags("GuiMenuTabs", "GuiEnhance");
            }
        }
	}

    //-------------------------------------------------------
    public override void preShowContents(SimpleGUIContainer container)
    {
        Debug.Log("preShowContents: Equip");

        configFilterTarget();
        
        //set no selection on "equip" when nothing on inventory - otherwise an error will come up
        setFilterCategory(-1);
        refreshContents();
        // With an empty inventory the selection is set to -1, so onSelect is never given an entry
        // that is not there.
        if (inventoryToDisplay.getItemCount() > 0)
        {
            myContainer.setSelection(0);
        }
        else
        {
            myContainer.setSelection(-1);
        }

		// Pairs with hidePlayerModelGui in preHideContents, so the player model is shown only
		// while this tab is open.
		MyGameMgr.getInstance().showPlayerModelGui();
    }

    public override void preHideContents(SimpleGUIContainer container)
    {
        Debug.Log("preHideContents: Equip");

        if (currentSelection != null)
        {
            currentSelection.stopAnimation();

            currentSelection = null;
        }

		MyGameMgr.getInstance().hidePlayerModelGui();
    }

    //-------------------------------------------------------
    public override void onRefreshContents()
    {
    }

    /// <summary>
    /// Waits one second of real time, frame by frame, then plays the melee idle animation on the
    /// equipment model when the primary slot holds a melee weapon.
    /// </summary>
    protected IEnumerator playPrimaryItemAnim()
    {
        float timeRemaining = 1.0f;

        //wait for a bit before start anim
        while (timeRemaining > 0.0f)
        {
            timeRemaining -= SimpleGUI.instance.timeDeltaReal;
            yield return null;
        }

        //get the item to be played
        ItemInstance item = inventoryToDisplay.getEquippedItem(Inventory.EquipSlot.PRIMARY);

        ManualAnimator manualAnim = GameActorPlayer.instance.getModelEquip().GetComponent<ManualAnimator>();

        if (item != null && item.def.type == ItemDef.ItemType.WEAPON_MELEE)
        {
            manualAnim.playOnce(GameModel.ANIM_IDLE_MELEE);
        }
    }

}
