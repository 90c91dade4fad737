/*
 * The quest log (tag GuiQuests): one row per quest of the player's QuestMgr, in CompareQuests
 * order. A tapped row shows that quest's steps text and current goals under tag GuiQuestSteps,
 * with the buttons that track it (TrackQuest) or abandon it (AbandonQuest).
 */
using System.Collections.Generic;
using UnityEngine;

public class GuiQuestPanel : SimpleEventHandler, ContainerListener {

	public SimpleText txtSteps;
	public SimpleText txtGoals;

	protected SimpleGUIContainer myContainer;

	void Start () {
		myContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));
		if (myContainer != null) {
			myContainer.setContainerListener(this);
		}
	}

	/// <summary>
	/// Runs each time the quest log is shown: the rows are rebuilt from the player's current
	/// quests, and the selection is cleared so that no quest's details are up when the log opens.
	/// </summary>
	public void preShowContents(SimpleGUIContainer container) {
		refreshContents();
		myContainer.setSelection((SimpleGUIElement)null);
	}
	public void selectionChanged(SimpleGUIContainer container) {
		onSelect();
	}

	/// <summary>
	/// With no row selected there is no quest to describe, so nothing changes.
	/// </summary>
	protected void onSelect() {
		if (myContainer.getSelection() == null) {
			return;
		}
		// Each row's data object is the QuestInstance that refreshContents attached to it.
		QuestInstance qi = (QuestInstance)myContainer.getSelection().getDataObject();
		txtSteps.setText(qi.getStepsText());
		txtGoals.setText(qi.getCurrentStepGoals());
		myContainer.setActiveChild(myContainer.getSelection(), false);

		// Only the menu tabs, the quest list and the steps panel stay visible; every other element
		// is hidden.
		List<string> tags = new List<string>();
		tags.Add(GuiCommon.TAG_GUI_MENU_TABS);
		tags.Add(GuiCommon.TAG_GUI_QUESTS);
		tags.Add(GuiCommon.TAG_GUI_QUEST_STEPS);
		SimpleGUI.instance.showOnlyElementsWithTags(tags);
	}

	public void refreshContents() {
		myContainer.resetGuiPool();
		QuestMgr questMgr = GameActorPlayer.instance.questMgr;
		// The sort works on a new list, so the quest manager's own list keeps its order.
		List<QuestInstance> quests = new List<QuestInstance>(questMgr.getQuests());
		Util.InsertionSort(quests, QuestMgr.CompareQuests);
		int i = 0;
		foreach (QuestInstance qi in quests) {
			SimpleQuad quad = (SimpleQuad)(myContainer.getGuiPoolElement());
			quad.setDataObject(qi);
			quad.containerOrder = i;
			// A completed quest shows "(complete)" even when it is also the tracked one.
			if (qi.isComplete) {
				quad.setLabelText(qi.def.name + " (complete)");
			}
			else if (qi.def.id == questMgr.getTrackedQuestId()) {
				quad.setLabelText(qi.def.name + " (tracked)");
			}
			else {
				quad.setLabelText(qi.def.name);
			}
			i++;
		}
		myContainer.layout();
	}

	/// <summary>
	/// TrackQuest and AbandonQuest act on the selected quest. Any other button with a row selected
	/// still refreshes the list and returns to it.
	/// </summary>
	public override void onEvent(SimpleGUIElement elem) {
		if (myContainer.getSelection() == null) {
			return;
		}
		QuestInstance qi = (QuestInstance)myContainer.getSelection().getDataObject();
		if (elem.elemData1 == "TrackQuest") {
			GameActorPlayer.instance.questMgr.trackQuest(qi.def.id);
		}
		else if (elem.elemData1 == "AbandonQuest") {
			GameActorPlayer.instance.questMgr.abandonQuest(qi.def.id);
		}
		// The labels are rebuilt so the new tracked or abandoned state shows, then the steps panel
		// is hidden.
		refreshContents();
		myContainer.setSelection((SimpleGUIElement)null);
		SimpleGUI.instance.showOnlyElementsWithTags(GuiCommon.TAG_GUI_MENU_TABS, GuiCommon.TAG_GUI_QUESTS);
	}
	public void preHideContents(SimpleGUIContainer container) {
	}
	public void postShowContents(SimpleGUIContainer container) {
	}
}
