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
		string text = elem.elemData1;
		if (text == null)
		{
			text = string.Empty;
		}
		MonoBehaviour.print("onEvent: cut sequence action: " + text);
		if (text == "TapContinue")
		{
			this.cs.onCutSceneContinue();
		}
		else if (text == "Skip")
		{
			this.cs.onSkip();
		}
	}
}
