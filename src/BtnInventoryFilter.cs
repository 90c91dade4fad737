/*
 * Each press sets the target inventory's filter category to the element's elemInt and refreshes
 * its contents.
 */
using UnityEngine;


public class BtnInventoryFilter : SimpleEventHandler 
{
	public GuiInventory guiInventoryToFilter;
	public int iconId;

	protected bool initializedIcon;

	/// <summary>
	/// A negative iconId skips icon setup; otherwise the icon is configured once, on first show,
	/// and the element must be a SimpleGUIMesh.
	/// </summary>
	public override void onShowElement(SimpleGUIElement elem)
	{
		if (iconId < 0)
		{
			return;
		}

		if (!initializedIcon)
		{
			initializedIcon = true;
			MyGameMgr.gameIconMgr.configure((SimpleGUIMesh)elem, iconId);
		}
	}

	public override void onEvent(SimpleGUIElement elem)
	{
		guiInventoryToFilter.setFilterCategory(elem.elemInt);
		guiInventoryToFilter.refreshContents();
	}
}
