/*
 * Shows cut-scene title and body text, and forwards the TapContinue and Skip button actions to the
 * linked CutScene. Other actions are ignored, as are all events when no cut scene is linked.
 */
using UnityEngine;

public class GuiCutSequence : SimpleEventHandler
{
	public static GuiCutSequence instance;

	public SimpleGUIElement elemTitleText;

	public SimpleGUIElement elemCutText;

	protected CutScene cs;

	private void Start()
	{
		GuiCutSequence.instance = this;
	}

	public void setCutScene(CutScene cs)
	{
		this.cs = cs;
	}

	public void showText(string sTitle, string s)
	{
		if (sTitle != null)
		{
			this.elemTitleText.setLabelText(sTitle);
		}
		else
		{
			// A null title is shown as empty, but the title element is still displayed.
			this.elemTitleText.setLabelText(string.Empty);
		}
		this.elemTitleText.show(true);
		this.elemCutText.setLabelText(s);
		this.elemCutText.show(true);
	}

	public void hideText()
	{
		this.elemCutText.hide(true);
		this.elemTitleText.hide(true);
	}

	public override void onEvent(SimpleGUIElement elem)
	{
		if (this.cs == null)
		{
			return;
		}
		string action = elem.elemData1;
		if (action == null)
		{
			// A null action becomes empty, so the comparisons below simply find no match.
			action = string.Empty;
		}
		MonoBehaviour.print("onEvent: cut sequence action: " + action);
		if (action == "TapContinue")
		{
			this.cs.onCutSceneContinue();
		}
		else if (action == "Skip")
		{
			this.cs.onSkip();
		}
	}
}
