using UnityEngine;

/// <summary>
/// displays a static block of text for a fixed time, then completes
/// </summary>
public class EvtShowText : CutSceneEvent {
	protected string gameTextID;
	protected string titleText;
	protected string txt;
	protected float duration;
	protected float timeFinished;
	protected AudioClip audioClip;
	public bool stutterText = false;
	
	public static EvtShowText create(string titleText, string txt, float duration, AudioClip audioClip) {
		EvtShowText evt = (EvtShowText)ScriptableObject.CreateInstance(typeof(EvtShowText));
		evt.titleText = titleText;
		evt.txt = txt;
		evt.duration = duration;
		evt.audioClip = audioClip;
		return evt;
	}
	
	public static EvtShowText create(string gameTextID, float duration, AudioClip audioClip) {
		EvtShowText evt = (EvtShowText)ScriptableObject.CreateInstance(typeof(EvtShowText));
		evt.gameTextID = gameTextID;
		evt.duration = duration;
		evt.audioClip = audioClip;
		return evt;
	}
	
	public override void onActivate (CutScene cs) {
        GuiCutSequence.instance.elemCutText.getTextElement().stutterText = stutterText;
        SimpleGUI.instance.showElementsWithTag(CutScene.TAG_GUI_CUT_SEQUENCE);
		
		if (gameTextID == null) {
			GuiCutSequence.instance.showText(titleText, txt);
		} else {
			GuiCutSequence.instance.showText(null, GameTextMgr.getTextDef(gameTextID).getText());
		}
		
		// play audio, if set
		if (audioClip != null) {
			// if there is no audio source, create one
			if (cs.GetComponent<AudioSource>() == null) {
				cs.gameObject.AddComponent<AudioSource>();
			}
			
			// set up the audio source
			// assume no 3D sound for now (incoming text messages, etc are not located)
			cs.GetComponent<AudioSource>().spatialBlend = 0;
			
            cs.GetComponent<AudioSource>().clip = audioClip;
            cs.GetComponent<AudioSource>().Play();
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
