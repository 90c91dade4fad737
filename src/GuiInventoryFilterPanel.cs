/*
 * Handles the container of inventory filter buttons; its only action is to make the first button
 * the active child whenever the container is shown. The buttons themselves act through the
 * GuiInventory they were bound to.
 */
using UnityEngine;

//===================================================
public class GuiInventoryFilterPanel : SimpleEventHandler,
										ContainerListener
{	
	protected SimpleGUIContainer myContainer;
	//-------------------------------------------------------
	private void Start()
	{
		myContainer = (SimpleGUIContainer)this.GetComponent(typeof(SimpleGUIContainer));
		if(myContainer != null)
		{
			myContainer.setContainerListener(this);			
		}
	}
    //-------------------------------------------------------
    public void preShowContents(SimpleGUIContainer container)
	{
    }
    //-------------------------------------------------------
    public void postShowContents(SimpleGUIContainer container)
    {
        //select the first one, which is typically the "all" selection
        myContainer.setActiveChild( container.getChildren()[0], false);
    }
    //-------------------------------------------------------
    public void preHideContents(SimpleGUIContainer container)
	{
	}
	//-------------------------------------------------------
	public void selectionChanged(SimpleGUIContainer container)
	{
	}
    //-------------------------------------------------------
    protected void onSelect()
	{
    }
    //-------------------------------------------------------
    public override void onEvent(SimpleGUIElement elem)
	{
	}
}
