/*
 * Displays an Inventory as a pooled list of item models in a SimpleGUIContainer, with gold,
 * weight, item info and optional filter and action button containers. setInventory picks the
 * inventory and setFilterCategory picks the filter; refreshContents then clears the pool, adds a
 * money bag entry when gold is shown, and adds one entry per item that has a GUI prefab. For the
 * player's own inventory, equipped items are sorted first. Selection changes animate the chosen
 * entry and then call the virtual onSelect, and subclasses fill in behaviour through onInit,
 * onSelect, onRefreshContents and onEvent.
 */
using UnityEngine;
using System.Collections.Generic;

//===================================================
public class GuiInventory : SimpleEventHandler,
							ContainerListener
{    
    public AudioClip clipSelect;
    public bool showGold = true;

	public SimpleText txtBasicItemInfo;
	public SimpleText txtBasicItemInfo2;
    public SimpleGUIContainer filterContainer;
    public SimpleGUIContainer actionContainer;
	public SimpleGUIElement elemGold;
	public SimpleGUIElement elemPlayerWeight;
    public SimpleGUIElement elemPlayerArmor;

    /// <summary>
    /// Multiplier passed to item info when items are bought; kept alongside the sell factor that
    /// getGoldFactor returns by default.
    /// </summary>
    public static float GOLD_FACTOR_BUY = 1.0f;
    /// <summary>
    /// Default multiplier given to getBasicItemInfo through getGoldFactor; subclasses can override
    /// getGoldFactor to use another.
    /// </summary>
    public static float GOLD_FACTOR_SELL = 0.1f;

    /// <summary>
    /// Entry that currently has the scale animation; it is tracked separately so the previous entry
    /// can be reset when the selection moves.
    /// </summary>
    protected SimpleGUIElement currentSelection;
    protected SimpleGUIContainer myContainer;
    protected int nextObjectIndex;   
    protected Inventory inventoryToDisplay;
    /// <summary>
    /// -1 means no filter; any other value is cast to ItemType or ItemCategory, depending on
    /// filterIsType.
    /// </summary>
    protected int filterCategory;
    protected bool filterIsType;

    /// <summary>
    /// Reused by updateItemLabel and cleared to null after each call, so it holds no item between
    /// calls.
    /// </summary>
    private ItemInstance itemScratch = null;
   
  
    public static string PREFAB_MONEYBAG = "itemsGui/Moneybag";

    //-------------------------------------------------------
    private void Start()
	{
		myContainer = (SimpleGUIContainer)this.GetComponent(typeof(SimpleGUIContainer));
		if(myContainer != null)
		{
			myContainer.setContainerListener(this);			
		}
		// playSelectSound depends on an AudioSource, so one is added if the prefab lacks it;
		// playOnAwake is turned off so it only plays when asked.
		if(this.GetComponent<AudioSource>() == null)
		{
			this.gameObject.AddComponent<AudioSource>();
		}
		this.GetComponent<AudioSource>().playOnAwake = false;
        // Runs after the container is found, so an override may rely on myContainer being set.
        onInit();
    }
    //-------------------------------------------------------
    protected void playSelectSound()
	{
		this.GetComponent<AudioSource>().clip = clipSelect;
		this.GetComponent<AudioSource>().Play();
	}

    //---------------------------------------
    public virtual void onInit()
    {
    }
    //-------------------------------------------------------
    public virtual float getGoldFactor()
    {
        return GOLD_FACTOR_SELL;        
    }
    //-------------------------------------------------------
    public void setInventory(Inventory inv)
    {
        inventoryToDisplay = inv;
    }
    //-------------------------------------------------------
    public void setFilterCategory(int cat)
    {
        setFilterCategory(cat, false);
    }
    //-------------------------------------------------------
    public void setFilterCategory(int cat, bool isType)
    {
        filterCategory = cat;
        filterIsType = isType;

        print("setFilter: " + cat);
    }
    //-------------------------------------------------------
    public void selectionChanged(SimpleGUIContainer container)
	{
		// Called by the container whenever its selection changes, including a change to no
		// selection.
		print("GuiInventory " + this.gameObject.name + " selection changed to index: " + myContainer.getSelectionIndex());
		
		SimpleGUIElement elemSel = container.getSelection();
		

		if (elemSel == null)
		{
			// On deselection the old entry stops animating and gets its quantity label back, so it
			// is not left enlarged.
			if (currentSelection != null)
			{
				currentSelection.stopAnimation();
                updateItemLabel(currentSelection);
                currentSelection = null;
			}			
		}
		else
		{
    
			if (elemSel != currentSelection)
			{
                //make the previous selection smaller
                if (currentSelection != null)
                {
                    currentSelection.stopAnimation();
                    updateItemLabel(currentSelection);
                }


                // Only a newly selected entry is animated, scaling between 1.35 and 1 times its
                // size, so re-selecting the same entry does not restart the effect.
                elemSel.animateScale(TransformAnimator.TransformOp.Animate,
                                           1.35f * Vector3.one,
                                           Vector3.one,
                                           0.0f,
                                           0.5f);
            }

            currentSelection = elemSel;
        }
    

		// An open confirmation belongs to the old selection, so it is closed before the selection
		// moves.
		if( GuiConfirmDialog.instance.isDialogEnabled() )
		{
			GuiConfirmDialog.instance.hide();
		}

        onSelect();
    }

    //-------------------------------------------------------
    protected virtual void onSelect()
    {
    }
    //-------------------------------------------------------
    public int getItemIndex(ItemInstance item)
    {
        // Matches items by reference on each entry's data object; the index counts all children,
        // including a money bag entry, and -1 means none matched.
        List<SimpleGUIElement> children = myContainer.getChildren();
        
        int index = 0;

        foreach (SimpleGUIElement elem in children)
        {
            if (elem.getDataObject() == item)
                return index;

            index++;
        }

        return -1;
    }
    //-------------------------------------------------------
    public SimpleGUIElement getCurrentSelection()
    {
        return currentSelection;
    }
    //-------------------------------------------------------
    protected void configFilterTarget()
    {
        //children that need a reference to this GuiInventory
        if (filterContainer != null)
        {
            // Gives every filter button in the filter container a reference to this instance, so
            // pressing one filters this particular inventory view.
            BtnInventoryFilter[] configList = filterContainer.GetComponentsInChildren<BtnInventoryFilter>();

            for (int i = 0; i < configList.Length; i++)
            {
                configList[i].guiInventoryToFilter = this;
            }
        }

    }

    
    protected void updateActiveFilterElement()
    {
        if (filterContainer != null)
        {
            // Each filter element's elemInt is compared with filterCategory; if several match,
            // each call of setActiveChild runs in turn and the last match is left active.
            SimpleGUIElement[] configList = filterContainer.GetComponentsInChildren<SimpleGUIElement>();


            for (int i = 0; i < configList.Length; i++)
            {
                if (configList[i].elemInt == filterCategory)
                {
                    filterContainer.setActiveChild(configList[i], false);
                }
            }
        }
    }
    //-------------------------------------------------------
    public virtual void preShowContents(SimpleGUIContainer container)
	{
        // Each time the panel is shown, the filter buttons are rebound and the filter goes back to
        // -1, showing all items, before the list is rebuilt.
        configFilterTarget();

        //show inv filters container
        if(filterContainer != null)filterContainer.show(false);
        //no filter by default
        setFilterCategory(-1);
        
        //resets all filter elements to default

        refreshContents();
    }
    //-------------------------------------------------------
    public virtual void preHideContents(SimpleGUIContainer container)
	{
        //also remove selection
        if (currentSelection != null)
        {
            // The animation is stopped so the entry does not stay scaled up the next time the
            // panel is shown.
            currentSelection.stopAnimation();
            currentSelection = null;
        }
    }
    //-------------------------------------------------------
    public static int CompareItems(ItemInstance itemInstance1, ItemInstance itemInstance2)
    {
        //if the second item is equipped, then the first item is larger than it
        if (GameActorPlayer.instance.inventory.isEquipped(itemInstance2))
            return 1;

        //If the first item is equipped, the second is larger than it.
        if (GameActorPlayer.instance.inventory.isEquipped(itemInstance1))
            return -1;

        //if neither are equipped, compare them by id.
        return itemInstance1.def.id.CompareTo(itemInstance2.def.id);
    }
    //-------------------------------------------------------
    //called after new entries are generated. To get new text on items...
    public virtual void onRefreshContents()
    {
    }

    //-------------------------------------------------------
    public void refreshContents()
    {               
        // Every pooled entry is cleared and the pool reset before new entries are drawn, so no
        // models or data from the previous display remain.
        reset();

        //money
        if (showGold && inventoryToDisplay.getGold() > 0)
        {
            // The money bag entry carries a null data object, which updateItemLabel and the
            // subclasses treat as "gold" rather than an item; containerOrder -1 places it ahead of
            // the items, which are numbered from 0.
            SimpleObject elem = getNextSimpleObject();
            elem.setDataObject(null);
            elem.setObject(ObjectPoolMgr.instance.retrieveAutoObject(GuiInventory.PREFAB_MONEYBAG));
            elem.containerOrder = -1;
            elem.useAutoLayout = true;
            elem.stopAnimation();
        }

        //update gui for player gold & weight
        refreshPlayerMoney();
        refreshPlayerWeight();
        refreshPlayerArmor();

        //Change selection on toggle filter button
        if (filterContainer != null)
        {
            filterContainer.show(false);
            updateActiveFilterElement();
        }
        

        //all items or a filter one
        List<ItemInstance> items = null;

        //categories -1 = all items
        if (filterCategory < 0)
        {
            // Filter dispatch, for example: filterCategory -1 shows all items; 2 with filterIsType
            // true is read as ItemType value 2, and 2 with filterIsType false as ItemCategory
            // value 2.
            items = inventoryToDisplay.getAllItems();
        }
        else if (filterIsType)
        {
            items = inventoryToDisplay.getItemsByType((ItemDef.ItemType)filterCategory);
        }
        else
        {
            items = inventoryToDisplay.getItemsByCategory((ItemDef.ItemCategory)filterCategory);
        }

        // Only the player's own inventory is sorted, because CompareItems checks equipped state
        // against the player's inventory.
        if (GameActorPlayer.instance.inventory == inventoryToDisplay)
        {
            Util.InsertionSort(items, CompareItems);
        }

        //update gui with selected item information
        int order = 0;
        foreach (ItemInstance item in items)
        {
            // Only the ones with a prefab.
            if(item.hasGuiPrefab())
            {
                //add to container
                SimpleObject elem = getNextSimpleObject();
                elem.setDataObject(item);
                // The label is set from the data object, so setDataObject has to come before it.
                updateItemLabel(elem);
                elem.setObject(item.getGuiPrefab());
                elem.show(true);
                elem.containerOrder = order;
                elem.useAutoLayout = true;
                elem.stopAnimation();

                //hilight if equipped
                if (inventoryToDisplay.isEquipped(item))
                {
                    elem.setHightlight(true);
                }
                else
                {
                    elem.setHightlight(false);
                }

                order++;
            }
        }

        // Layout runs once, after every entry has been added and given its order.
        myContainer.layout();

        // Hook for subclasses, called after layout so that they see the finished list.
        onRefreshContents();
    }

    //-------------------------------------------------------
    protected void updateItemLabel(SimpleGUIElement elem)
    {        
        itemScratch = (ItemInstance)elem.getDataObject();
        
        if (itemScratch == null)
        {
            elem.setLabelText(string.Empty);
        }
        else
        {
            // The quantity is shown only for stacks: a quantity of 1 or less gives an empty label,
            // and 5 gives " (5)".
            if (itemScratch.currentQuantity <= 1)
            {
                elem.setLabelText(string.Empty);
            }
            else
            {
                elem.setLabelText(" (" + itemScratch.currentQuantity + ")");
            }
        }

        itemScratch = null;
    }
    //-------------------------------------------------------
    protected void clearItemLabel(SimpleGUIElement elem)
    {
        elem.setLabelText(string.Empty);
    }
    //-------------------------------------------------------
    protected SimpleObject getNextSimpleObject()
    {
        return (SimpleObject)myContainer.getGuiPoolElement();        
    }
    //-------------------------------------------------------
    protected void clearSimpleObject(SimpleObject simpleObj)
    {
        // The attached model goes back to the object pool before the reference is dropped, so
        // pooled models are reused rather than lost.
        if (simpleObj.myObject != null)
        {
            ObjectPoolMgr.instance.returnObject(simpleObj.myObject);
        }

        simpleObj.setObject(null);

        simpleObj.setDataObject(null);
        simpleObj.setLabelText(string.Empty);
    }
    //-------------------------------------------------------
    public void reset()
    {
        // Pooled GUI entries are cleared one by one before resetGuiPool, so each attached item
        // model is returned to ObjectPoolMgr first.
        List<ObjectPoolEntry> list = myContainer.getGuiObjectPool();

        foreach (ObjectPoolEntry e in list)
        {
            SimpleObject simpleObj = e.obj.GetComponent<SimpleObject>();
            clearSimpleObject(simpleObj);
        }

        myContainer.resetGuiPool();
    }
   

    //-------------------------------------------------------
    public void showItemInfo(ItemInstance item)
    {
        if (item == null)
        {
            txtBasicItemInfo.setText(string.Empty);
        }
        else
        {
            // Basic info is computed with the multiplier from getGoldFactor, and the extra item
            // info is appended to it.
            txtBasicItemInfo.setText(item.getBasicItemInfo(getGoldFactor()) + item.getOtherItemInfo());
        }
        txtBasicItemInfo.show(false);
    }
    //-------------------------------------------------------
    protected void refreshPlayerMoney()
    {
        if (elemGold != null)
        {
            elemGold.getTextElement().setText("Credits: " + getGoldToShow());
            elemGold.show(false);
        }
    }
    //-------------------------------------------------------
    protected virtual int getGoldToShow()
    {
        // Shows the player's gold even when another inventory is displayed; subclasses may
        // override this.
        return GameActorPlayer.instance.inventory.getGold();
    }
    //-------------------------------------------------------
    protected void refreshPlayerArmor()
    {
    }
    //-------------------------------------------------------
    protected void refreshPlayerWeight()
    {
        if (elemPlayerWeight != null)
        {
			// Shown as current over maximum weight, for example "Weight: 35/120".
			elemPlayerWeight.getTextElement().setText("Weight: " + GameActorPlayer.instance.inventory.getTotalWeight() + "/" + GameActorPlayer.instance.getMaxWeight());
            elemPlayerWeight.show(false);
        }
    }
    //-------------------------------------------------------
    public virtual void hideItemInfo()
    {
        txtBasicItemInfo.setText(string.Empty);
        txtBasicItemInfo2.setText(string.Empty);

        //action buttons
        if(actionContainer != null)actionContainer.clearChildren(true, SimpleGUI.instance.transform);
        //filter buttons
        if(filterContainer != null)filterContainer.show(false);
    }

    //-------------------------------------------------------
    public override void onEvent(SimpleGUIElement elem)
    {
    }
    public virtual void postShowContents(SimpleGUIContainer container)
    {
        
    }

    //-------------------------------------------------------
    protected void removeElementVertical(SimpleGUIElement elemToRemove)
    {
        // Removes one entry from a vertical list without a full relayout: the entry is cleared and
        // its GameObject returned to the pool, and every entry after it shifts by one gap.
        List<SimpleGUIElement> children = myContainer.getChildren();

        bool foundElem = false;
        float startHeight = 0.0f;
        float heightMove = 0.0f;

        bool elemHasbeenMoved = false;

        foreach (SimpleGUIElement elem in children)
        {
            if (elem == elemToRemove)
            {
                foundElem = true;
                startHeight = elem.transform.position.y;

                SimpleObject simpleObj = (SimpleObject)elem;
                clearSimpleObject(simpleObj);
                ObjectPoolMgr.instance.returnObject(simpleObj.gameObject);
            }
            else if (foundElem == true)
            {
                //calc the height move based on the second element after the removed one
                //because all elements will get moved by this height
                if (elemHasbeenMoved == false)
                {                    
                    elemHasbeenMoved = true;
                    // The shift is the distance from the removed entry to the entry just after it;
                    // if the removed entry is at y=100 and the next at y=60, the shift is -40, so
                    // every following entry moves up 40 and the next one lands on y=100.
                    heightMove = elem.transform.position.y - startHeight;
                }

                elem.transform.position = new Vector3(elem.transform.position.x, elem.transform.position.y - heightMove, elem.transform.position.z);
                // The screen rect is recalculated after moving, so hit testing and selection
                // follow the new position.
                elem.calcScreenRect();
            }
        }

        // The removal happens after the loop, because removing from a List while foreach walks it
        // would throw InvalidOperationException.
        children.Remove(elemToRemove);
    }

    //-------------------------------------------------------
    protected void removeElementHorizontal(SimpleGUIElement elemToRemove)
    {
        // Same as removeElementVertical but along x; despite the variable names, startHeight and
        // heightMove hold x positions here.
        List<SimpleGUIElement> children = myContainer.getChildren();

        bool foundElem = false;
        float startHeight = 0.0f;
        float heightMove = 0.0f;

        bool elemHasbeenMoved = false;

        foreach (SimpleGUIElement elem in children)
        {
            if (elem == elemToRemove)
            {
                foundElem = true;
                startHeight = elem.transform.position.x;

                SimpleObject simpleObj = (SimpleObject)elem;
                clearSimpleObject(simpleObj);
                ObjectPoolMgr.instance.returnObject(simpleObj.gameObject);
            }
            else if (foundElem == true)
            {
                //calc the move based on the second element after the removed one
                //because all elements will get moved by this distance
                if (elemHasbeenMoved == false)
                {
                    elemHasbeenMoved = true;
                    heightMove = elem.transform.position.x - startHeight;
                }

                elem.transform.position = new Vector3(elem.transform.position.x - heightMove, elem.transform.position.y, elem.transform.position.z);
                elem.calcScreenRect();
            }
        }

        children.Remove(elemToRemove);
    }
}
