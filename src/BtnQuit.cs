/*
 * With confirm off, any press quits at once; with it on, a press asks first, and the dialog's
 * answer comes back as an event whose elemData1 is Quit or Cancel.
 */
using UnityEngine;


public class BtnQuit : SimpleEventHandler 
{
	public bool confirm = false;

	public override void onEvent(SimpleGUIElement elem)
	{
		if (!confirm)
		{
			Application.Quit();
		}
		else if (elem.elemData1 == "Quit")
		{
			Application.Quit();
		}
		else if (elem.elemData1 == "Cancel")
		{
			// do nothing
		}
		else
		{
			// Any other elemData1 opens the dialog with this handler, so the Quit or Cancel choice
			// returns through onEvent.
			GuiConfirmDialog.instance.showConfirmDialog(this, false, "Quit without saving?", null, "Quit", "Cancel", 1);
		}
	}
}
