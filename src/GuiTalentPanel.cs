/*
 * The talent panel (tag GuiTalents): one row per passive and active talent of the definitions with
 * the player's rank. A tapped row shows its next level's text; LearnTalent spends a talent point
 * on it when TalentMgr.canIncreaseTalentRank and every requirement of that level verify. A learned
 * level that can be activated gets a link on a free action button.
 */
using UnityEngine;

public class GuiTalentPanel : SimpleEventHandler, ContainerListener {

	public SimpleText txtDesc;
	public SimpleText txtPointsRemaining;

	protected SimpleGUIContainer myContainer;
	/// <summary>
	/// Passive talents are listed before active ones, and the row order keeps counting across both
	/// groups.
	/// </summary>
	protected string[] talentTags = new string[] { "passive", "active" };

	void Start () {
		myContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));
		if (myContainer != null) {
			myContainer.setContainerListener(this);
		}
	}

	public void preShowContents(SimpleGUIContainer container) {
		refreshContents();
		myContainer.setSelection((SimpleGUIElement)null);
		// The text from the last selected talent is cleared when the panel opens.
		txtDesc.setText(string.Empty);
	}
	public void selectionChanged(SimpleGUIContainer container) {
		onSelect();
	}

	protected void onSelect() {
		if (myContainer.getSelection() == null) {
			return;
		}
		TalentDef def = (TalentDef)myContainer.getSelection().getDataObject();
		// nextRank indexes talentLevels for the level to learn. For example, with three levels and
		// an instance at rank 2, nextRank is 3, which equals Count, so the last level (index 2) is
		// described instead.
		int nextRank = getNextRank(def);
		if (nextRank < def.talentLevels.Count) {
			txtDesc.setText(def.talentLevels[nextRank].getText());
		}
		else {
			txtDesc.setText(def.talentLevels[nextRank-1].getText());
		}
		myContainer.setActiveChild(myContainer.getSelection(), false);
	}

	protected int getNextRank(TalentDef def) {
		TalentInstance ti = GameActorPlayer.instance.talentMgr.getTalentInstance(def.id);
		if (ti == null) {
			return 0;
		}
		return ti.rank + 1;
	}

	public void refreshContents() {
		myContainer.resetGuiPool();
		int i = 0;
		foreach (string talentTag in talentTags) {
			foreach (TalentDef def in TalentDefMgr.getTalentDefsByTag(talentTag)) {
				SimpleQuad quad = (SimpleQuad)(myContainer.getGuiPoolElement());
				quad.setDataObject(def);
				quad.containerOrder = i;
				// The label shows the next rank over the level count. An unlearned talent with
				// three levels reads "Name  0/3", and one at rank 1 reads "Name  2/3".
				quad.setLabelText(def.name + "  " + getNextRank(def) + "/" + def.talentLevels.Count);
				i++;
			}
		}
		myContainer.layout();
		txtPointsRemaining.setText("Talent Points:\n" + GameActorPlayer.instance.talentMgr.talentPointsToSpend);
	}

	protected bool canLearn(TalentDef def) {
		// The manager's check runs first. The requirements of the level at nextRank are only read
		// when it passes.
		if (!GameActorPlayer.instance.talentMgr.canIncreaseTalentRank(def.id)) {
			return false;
		}
		foreach (CharacterRequirement req in def.talentLevels[getNextRank(def)].listRequirements) {
			if (!req.verify()) {
				return false;
			}
		}
		return true;
	}

	public override void onEvent(SimpleGUIElement elem) {
		if (elem.elemData1 == "LearnTalent" && myContainer.getSelection() != null) {
			TalentDef def = (TalentDef)myContainer.getSelection().getDataObject();
			TalentMgr talentMgr = GameActorPlayer.instance.talentMgr;
			// Having no points is reported before a failed requirement, so that message takes
			// precedence.
			if (talentMgr.talentPointsToSpend <= 0) {
				MyGameMgr.getInstance().showMessage("No talent points to spend.");
				return;
			}
			if (!canLearn(def)) {
				MyGameMgr.getInstance().showMessage("You can't learn this yet.");
				return;
			}
			// The rank is raised before the point is spent and before the level is read. This
			// makes getCurrentTalentLevel return the level just learned.
			talentMgr.increaseTalentRank(def.id);
			talentMgr.talentPointsToSpend--;
			if (talentMgr.getCurrentTalentLevel(def.id).isActivatable()) {
				GameActorPlayer.instance.actionPanel.addLink(def.id);
			}
			// The index is taken before refreshContents rebuilds the rows. Rows come back in the
			// same tag order, so the same position is selected again.
			int index = myContainer.getSelectionIndex();
			refreshContents();
			myContainer.setSelection(index);
		}
	}
	public void preHideContents(SimpleGUIContainer container) {
	}
	public void postShowContents(SimpleGUIContainer container) {
	}
}
