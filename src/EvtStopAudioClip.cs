using UnityEngine;

/// <summary>
/// cutscene event that Stops an audio clip being played by a GameObject
/// </summary>
public class EvtStopAudioClip : CutSceneEvent {
	protected GameObject objSource;
	
	public static EvtStopAudioClip create(GameObject objSource) {
		EvtStopAudioClip evt = (EvtStopAudioClip)ScriptableObject.CreateInstance(typeof(EvtStopAudioClip));
		evt.objSource = objSource;
		return evt;
	}
	
	public override void onActivate (CutScene cs) {
		if (objSource.GetComponent<AudioSource>() != null) {
			objSource.GetComponent<AudioSource>().Stop();
		}
		setComplete();
	}
	
	public override void onSkip(CutScene cs) {
		
	}
}
