/*
 * Tracks the selection in a load-game list container and colors the load button's text by the
 * selected entry. It is gray when the entry has no elemData2 and white otherwise, with gray also
 * used when nothing is selected. Container callbacks drive it: showing relays the layout, and
 * selection changes go through onSelect.
 */
using UnityEngine;

public class GuiGameList : SimpleEventHandler, ContainerListener
{
	public SimpleText txtInfo;
	public SimpleGUIElement elemLoadButton;
	
	protected SimpleGUIElement currentSelection;
	
	protected SimpleGUIContainer myContainer;

	// Use this for initialization
	void Awake () 
	{
		myContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));
		if (myContainer != null)
		{
			myContainer.setContainerListener(this);
		}
	}
	
	//--- Begin ContainerListener interface
	public void preShowContents(SimpleGUIContainer container)
	{
		refreshDisplay();
	}
	public void postShowContents(SimpleGUIContainer container)
	{
		if (currentSelection != null)
		{
			// This reapplies the button color after the container has shown, using the same
			// elemData2 rule as onSelect.
			if (currentSelection.elemData2 == null)
			{
				elemLoadButton.getTextElement().setTextColor(Color.gray);
			}
			else
			{
				elemLoadButton.getTextElement().setTextColor(Color.white);
			}
		}
	}
	
	public void preHideContents(SimpleGUIContainer container)
	{
	}
	
	public void selectionChanged(SimpleGUIContainer container)
	{
		print ("load game list selection changed");
		// The new selection is read from the container here; onSelect then updates the info text
		// and the button color.
		currentSelection = container.getSelection();
		onSelect();
	}
	//--- End ContainerListener interface
	protected virtual void onSelect()
	{
		if (currentSelection != null)
		{
			print("onSelect: " + currentSelection.gameObject.name);
			txtInfo.setText(string.Empty);
			if (currentSelection.elemData2 == null)
			{
				elemLoadButton.getTextElement().setTextColor(Color.gray);
			}
			else
			{
				elemLoadButton.getTextElement().setTextColor(Color.white);
			}
			// The chosen element also becomes the container's active child.
			myContainer.setActiveChild(currentSelection,false);
		}
		else 
		{
			print ("onSelect: null");
			txtInfo.setText(string.Empty);
			// With no selection the info text is cleared and the load button is always gray.
			elemLoadButton.getTextElement().setTextColor(Color.gray);
			
		}
	}
	
	public SimpleGUIElement getCurrentSelection()
	{
		return currentSelection;
	}
	
	public void refreshDisplay()
	{
		myContainer.layout();
	}
	
	//--- Begin SimpleEventHandler
	public override void onEvent(SimpleGUIElement elem)
	{
	}
	//--- End SimpleEventHandler
}
