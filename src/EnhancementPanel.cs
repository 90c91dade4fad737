/*
 * Shows an item's enhancements in a row of slot objects and lets the player destroy one.
 * showEnhancements fills or clears the slots with pooled GUI prefabs. Selecting a filled slot
 * opens the shared confirm dialog with this panel as its handler. The dialog's OK event comes back
 * through onEvent, which removes the enhancement and refreshes guiEnhance. myContainer is linked
 * in Start and is then used for both selection and layout.
 */
using System;
using UnityEngine;

public class EnhancementPanel : SimpleEventHandler, ContainerListener
{
	public GuiInventoryEnhance guiEnhance;

	public SimpleText txt;

	public SimpleObject[] objEnhanceSlots;

	protected SimpleGUIContainer myContainer;

	/// <summary>
	/// Holds the item whose enhancements are shown; clearInfo sets it back to null.
	/// </summary>
	protected ItemInstance currentItem;

	private void Start()
	{
		this.myContainer = (SimpleGUIContainer)base.GetComponent(typeof(SimpleGUIContainer));
		if (this.myContainer != null)
		{
			this.myContainer.setContainerListener(this);
		}
	}

	public void showEnhancements(ItemInstance item)
	{
		// Null items and non-enhanceable items both empty the slots.
		if (item == null)
		{
			this.clearInfo();
		}
		else if (!item.def.isEnhanceable())
		{
			this.clearInfo();
		}
		else
		{
			this.showInfo(item);
		}
		this.myContainer.layout();
	}

	protected void clearInfo()
	{
		for (int i = 0; i < this.objEnhanceSlots.Length; i++)
		{
			// Each pooled object is handed back to ObjectPoolMgr before its slot is emptied,
			// rather than just detached.
			if (this.objEnhanceSlots[i].myObject != null)
			{
				ObjectPoolMgr.instance.returnObject(this.objEnhanceSlots[i].myObject);
			}
			this.objEnhanceSlots[i].setObject(null);
		}
		this.txt.setText(string.Empty);
		this.currentItem = null;
	}

	protected void showInfo(ItemInstance item)
	{
		this.currentItem = item;
		for (int i = 0; i < this.objEnhanceSlots.Length; i++)
		{
			if (this.objEnhanceSlots[i].myObject != null)
			{
				ObjectPoolMgr.instance.returnObject(this.objEnhanceSlots[i].myObject);
			}
			// Slot i shows the GUI prefab of the i-th enhancement; with two enhancements and four
			// slots, slots 2 and 3 are emptied.
			if (i < item.listEnhancements.Count)
			{
				this.objEnhanceSlots[i].setObject(ObjectPoolMgr.instance.retrieveAutoObject(ItemDefMgr.RESOURCE_GUI_BASE + item.listEnhancements[i].defSrc.guiPrefabName));
			}
			else
			{
				this.objEnhanceSlots[i].setObject(null);
			}
		}
	}

	public void preShowContents(SimpleGUIContainer container)
	{
		this.refreshContents();
	}

	public void selectionChanged(SimpleGUIContainer container)
	{
		if (container.getSelection() != null)
		{
			SimpleGUIElement selection = container.getSelection();
			if (selection != null)
			{
				// The selected slot's elemInt serves as the enhancement index.
				int elemInt = selection.elemInt;
				MonoBehaviour.print("remove enhancement index: " + elemInt);
				if (elemInt < this.currentItem.listEnhancements.Count)
				{
					// OK will carry "DestroyEnhancementConfirm" back to onEvent. Because
					// hideOthers is false, the rest of the GUI stays visible.
					GuiConfirmDialog.instance.showConfirmDialog(this, false, "Destroy this enhancement?", null, "DestroyEnhancementConfirm", "Cancel", 1f);
				}
			}
		}
	}

	public override void onEvent(SimpleGUIElement elem)
	{
		// Only the confirm dialog's OK button sends this value; Cancel's "Cancel" matches nothing
		// here.
		if (elem.elemData1 == "DestroyEnhancementConfirm" && this.myContainer.getSelection() != null)
		{
			SimpleGUIElement selection = this.myContainer.getSelection();
			if (selection != null)
			{
				int elemInt = selection.elemInt;
				MonoBehaviour.print("remove enhancement index: " + elemInt);
				// The index is checked again against the current enhancement list when the
				// confirmation arrives.
				if (elemInt < this.currentItem.listEnhancements.Count)
				{
					this.currentItem.removeEnhancement(this.currentItem.listEnhancements[elemInt]);
					this.guiEnhance.refreshContents();
				}
			}
		}
	}

	public void refreshContents()
	{
	}

	protected void reset()
	{
	}

	public void preHideContents(SimpleGUIContainer container)
	{
	}

	public void postShowContents(SimpleGUIContainer container)
	{
	}
}
