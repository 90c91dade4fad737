/*
 * The owner of a GuiDialogOptionPanel (a cut-scene): it gets the raw GUI events of the panel first and is told
 * which dialog option the player chose.
 */
using UnityEngine;

public interface DialogOptionListener
{
	bool onGUIEvent(SimpleGUIElement elem);
	void onSelectDialogOption(DialogOption option);
}
