/*
 * Passes gender choices to the model panel, which clears its model on every event. On OK it
 * switches the GUI to the customize, choose-model and model views.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChooseGenderPanel : SimpleEventHandler {
	public ChooseModelPanel modelPanel;

	public override void onEvent(SimpleGUIElement elem) {
		modelPanel.clearModel();
		if (elem.elemData1 == "Male") {
			modelPanel.setMale(true);
		}
		else if (elem.elemData1 == "Female") {
			modelPanel.setMale(false);
		}
		else if (elem.elemData1 == "OK") {
			List<string> tags = new List<string>();
			tags.Add("GuiCustomize");
			tags.Add("GuiChooseModel");
			tags.Add("GuiModel");
			SimpleGUI.instance.showOnlyElementsWithTags(tags);
		}
	}
}
