/*
 * Opens the character tab. It shows the menu tabs plus the attribute-increase panel when the
 * player has unspent attribute points, or the plain stats panel otherwise.
 */
using UnityEngine;

public class BtnStats : SimpleEventHandler {

	public override void onEvent(SimpleGUIElement elem) {
		if (GameActorPlayer.instance.attMgr.attributePointsToSpend > 0) {
			SimpleGUI.instance.showOnlyElementsWithTag("GuiMenuTabs");
			SimpleGUI.instance.showElementsWithTag("GuiIncreaseAtts");
		}
		else {
			SimpleGUI.instance.showOnlyElementsWithTag("GuiMenuTabs");
			SimpleGUI.instance.showElementsWithTag("GuiStats");
		}
	}
}
