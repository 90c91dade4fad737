/*
 * Inventory view used to enhance one target item with gems. configure records the target, copies
 * the player's gem stacks into a separate gemInventory, shows the target's model and info, and
 * makes gemInventory the displayed inventory. Selecting a gem shows its name, info and an OK
 * button. An "EnchantItem" event adds the selected gem as an enhancement and consumes it from both
 * inventories.
 */
using UnityEngine;
using System.Collections.Generic;

//===================================================
public class GuiInventoryEnhance : GuiInventory
{
    /// <summary>
    /// Holds copies of the player's gems, rebuilt on every configure call; it is what this panel
    /// lists.
    /// </summary>
    public Inventory gemInventory;
    public SimpleText txtTargetInfo;
	public SimpleText txtGemName;
	public SimpleText txtGemInfo;
	public SimpleGUIElement btnOK;
	public SimpleObject itemObject;
	public EnhancementPanel enhancementPanel;

	protected ItemInstance itemTarget;
    //-------------------------------------------------------
    public override void hideItemInfo()
	{
		// Only the gem-side info is cleared; the target's info and the filter/action containers of
		// the base version are left untouched.
		txtGemInfo.setText(string.Empty);
		txtGemName.setText(string.Empty);
		btnOK.hide(false);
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
			ItemInstance item = (ItemInstance)currentSelection.getDataObject();



			print("selected item ID: " + item.def.id);


			txtGemName.show(false);
			txtGemName.setText(item.def.name);

			txtGemInfo.show(false);
			txtGemInfo.setText(item.getOtherItemInfo("\n", "\n"));


			// The OK button is centred horizontally under the gem info text and placed one button
			// height below its lower edge, so it follows the text's length.
			btnOK.setPositionScreenAbsolute(new Vector2(txtGemInfo.getTextElement().r.getCenter().x, txtGemInfo.getTextElement().r.getLowerLeft().y - btnOK.r.getHeight()));

			btnOK.show(false);
		}
	}
    //-------------------------------------------------------
    public void configure(ItemInstance itemTarget)
	{
		// Must be called before the panel is shown: preShowContents rebuilds the list from
		// whatever inventory configure set.
		this.itemTarget = itemTarget;

		gemInventory.clear();
		List<ItemInstance> list = GameActorPlayer.instance.inventory.getItemsByType(ItemDef.ItemType.GEM);

		foreach (ItemInstance item in list)
		{
			// Each gem stack is added as new instances of its definition, so the displayed items
			// are separate from the player's items and have to be matched back by id.
			gemInventory.addItemInstances(item.def, item.currentQuantity);
		}

        GameObject testObj = ObjectPoolMgr.instance.retrieveAutoObject(ItemDefMgr.RESOURCE_GUI_BASE + itemTarget.def.guiPrefabName);


        // The previous target's model goes back to the pool before the new one is attached.
        if (itemObject.myObject != null)
        {
            ObjectPoolMgr.instance.returnObject(itemObject.myObject);
        }
            

        itemObject.stopAnimation();
        itemObject.setObject(testObj);
		itemObject.animateRotation(Vector3.up, 90.0f, 0.0f, -1.0f, false);
		
		showItemInfo(itemTarget);
		setInventory(gemInventory);
	}
    //-------------------------------------------------------
    public override void onRefreshContents()
    {
        showItemInfo(itemTarget);
        // Called after every rebuild, including the one after a gem is used, so the target info
        // and enhancement list show its latest state.
        enhancementPanel.showEnhancements(itemTarget);
    }

    //-------------------------------------------------------
    public override void onEvent(SimpleGUIElement elem)
	{
		if (elem.elemData1 == "EnchantItem")
		{
			if (currentSelection != null)
			{
				ItemInstance itemGemTmp = (ItemInstance)currentSelection.getDataObject();
				// The selected gem is a copy, so the matching gem in the player's inventory is
				// looked up by definition id; the player's gem is what actually gets consumed.
				ItemInstance gemToUse = GameActorPlayer.instance.inventory.findItembyId(itemGemTmp.def.id);
				if (gemToUse != null)
				{
					if (itemTarget.canAddEnhancements() == true)
					{
                        string errorMessage = null;
						
						if (itemTarget.addEnhancement(new ItemEnhancement(itemGemTmp.def, itemGemTmp.def.charges), out errorMessage) == true)
						{							
							//consume gem both on player inventory and in the gems temporary inventory
							GameActorPlayer.instance.inventory.consumeItemInstance(gemToUse);
                            inventoryToDisplay.consumeItemInstance(itemGemTmp);

                            refreshContents();
                        }
                        else
                        {
                            MyGameMgr.getInstance().showMessage(errorMessage);
                        }
                    }
				}
			}
		}
		else if (elem.elemData1 == "Done")
		{
			SimpleGUI.instance.showOnlyElementsWithTags("GuiMenuTabs", "GuiInventory");
			
		}
	}
}
