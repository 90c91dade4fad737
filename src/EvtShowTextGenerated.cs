using UnityEngine;

/// <summary>
/// Displays text for an amount of time that is determined by a delegate.
/// This lets us generate text on the fly (compose messages, display numbers like money, etc).
/// </summary>
public class EvtShowTextGenerated : CutSceneEvent {
	protected string txtStatic;
	protected GenerateText txtGenerator;
	protected float duration;
	protected float timeFinished;
	
	public static EvtShowTextGenerated create(string txtStatic, GenerateText txtGenerator, float duration) {
		EvtShowTextGenerated evt = (EvtShowTextGenerated)ScriptableObject.CreateInstance(typeof(EvtShowTextGenerated));
		evt.txtStatic = txtStatic;
		evt.txtGenerator = txtGenerator;
		evt.duration = duration;
		return evt;
	}
	
	public override void onActivate (CutScene cs) {
        SimpleGUI.instance.showElementsWithTag(CutScene.TAG_GUI_CUT_SEQUENCE);
		
		if (txtStatic != null) {
			GuiCutSequence.instance.showText(string.Empty, txtStatic + txtGenerator());
		} else {
			GuiCutSequence.instance.showText(string.Empty, txtGenerator());
		}
		
		// wait for a timeout to autocomplete
		timeFinished = Time.time + duration;
	}
	
	public override void onUpdate (CutScene cs) {
		if (Time.time > timeFinished) {
			setComplete();
		}
	}
	
	public override void onDeactivate (CutScene cs) {
		GuiCutSequence.instance.hideText();
        SimpleGUI.instance.hideElementsWithTag(CutScene.TAG_GUI_CUT_SEQUENCE);
	}
	
	public override void onSkip (CutScene cs) {
		GuiCutSequence.instance.hideText();
        SimpleGUI.instance.hideElementsWithTag(CutScene.TAG_GUI_CUT_SEQUENCE);
	}
}
