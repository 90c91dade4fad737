/*
 * Lets the player spend attribute points. When its container is shown it lays out the attribute
 * entries, selects the first and labels each entry with its attribute's name and value. Every
 * selection change updates the description text. An "IncreaseAtt" event raises the selected
 * attribute by one point. Once no points remain, it switches the menu to the stats tab.
 */
using UnityEngine;

//===================================================
public class GuiIncreaseAttsPanel : SimpleEventHandler,
									ContainerListener
{
    public SimpleText txtAttDesc;
    public SimpleText txtPointsRemaining;

	protected SimpleGUIElement currentSelection;
	protected SimpleGUIContainer myContainer;
    //-------------------------------------------------------
    private void Start()
	{
		// The listener is only registered when a container sits on the same GameObject; every
		// later method uses myContainer without checking it.
		myContainer = (SimpleGUIContainer)this.GetComponent(typeof(SimpleGUIContainer));
		if(myContainer != null)
		{
			myContainer.setContainerListener(this);
		}
	}
    //-------------------------------------------------------
	public void preShowContents(SimpleGUIContainer container)
	{
        refreshDisplay();
    }
    //-------------------------------------------------------
    public void postShowContents(SimpleGUIContainer container)
    {
        refreshValues();
    }
    //-------------------------------------------------------
    public void preHideContents(SimpleGUIContainer container)
	{
	}
    //-------------------------------------------------------
    public void selectionChanged(SimpleGUIContainer container)
    {
        onSelect();
    }
    //-------------------------------------------------------
    protected void onSelect()
    {
        // With no selection there is no entry whose description could be shown, so the refresh is
        // skipped.
        if (myContainer.getSelection() == null)
		{
            return;
        }
        //display of the "description info" of each stat
        refreshValues();
    }

    //----
    // DISPLAY ONLY
    
    protected void refreshDisplay()
    {
        // Order matters: the container is laid out and entry 0 selected before refreshValues,
        // because refreshValues reads the current selection to pick the description.
        myContainer.layout();
        myContainer.setSelection(0);
        refreshValues();
        myContainer.setActiveChild( myContainer.getSelection(), false );
    }

    //update values on display
    protected void refreshValues()
    {
        //Go through every child, and update the attribute value on each one.
        foreach(var child in myContainer.getChildren())
            {
                // Each entry's elemData1 holds the attribute's id string; the label shows the
                // stored value plus 10, so a stored 3 is displayed as 13.
                Attribute.AttributeId attribute = Attribute.convertAttributeId( child.elemData1);

                //set new text
                child.setLabelText(Attribute.attInfo[attribute].name.ToUpper() + "  " +  (GameActorPlayer.instance.attMgr.getAttributeValueInt(attribute) + 10).ToString());
            }
        
        //change the "desciption" text if needed
        SimpleGUIElement elemSel = myContainer.getSelection();

        Attribute.AttributeId att = Attribute.convertAttributeId( elemSel.elemData1);

        txtAttDesc.setText(Attribute.attInfo[att].desc);
        
        //change the text for atribute points

        txtPointsRemaining.setText("Attribute Points:\n" + GameActorPlayer.instance.attMgr.attributePointsToSpend);
    }


    //------------------------


	public override void onEvent(SimpleGUIElement elem)
	{
		if (elem.elemData1 == "IncreaseAtt")
        {
            SimpleGUIElement elemSel = myContainer.getSelection();

            // A point is spent only while at least one remains; the value goes up by exactly one
            // and the pool goes down by one.
            if (GameActorPlayer.instance.attMgr.attributePointsToSpend > 0)
            {                
                //get the attribute
                Attribute.AttributeId att = Attribute.convertAttributeId( elemSel.elemData1);
                //get its value
                int attValue = GameActorPlayer.instance.attMgr.getAttributeValueInt(att);

                //increase the attribute
                GameActorPlayer.instance.attMgr.setAttribute(att, attValue + 1);
                //decrease the number of available points.
                GameActorPlayer.instance.attMgr.attributePointsToSpend -= 1;

                refreshValues();
            }

            // This is checked even when nothing was spent, so pressing the button with zero points
            // left also leaves for the stats tab.
            if (GameActorPlayer.instance.attMgr.attributePointsToSpend <= 0)
            {                
                SimpleGUI.instance.showOnlyElementsWithTags("GuiMenuTabs", "GuiStats");         

            }
		}
    }
}
