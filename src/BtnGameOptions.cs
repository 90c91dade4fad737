/*
 * Switches the GUI to the elements tagged GuiMenuOptions, then shows both assigned backgrounds.
 */
using UnityEngine;


public class BtnGameOptions : SimpleEventHandler 
{
	public SimpleGUIElement background;
	public SimpleGUIElement background2;

	public override void onEvent(SimpleGUIElement elem)
	{
		SimpleGUI.instance.showOnlyElementsWithTag("GuiMenuOptions");

		background.show(true);
		background2.show(true);
	}
}
