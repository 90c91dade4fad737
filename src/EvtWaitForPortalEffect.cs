/*
 * Cutscene event that completes on the first update where a PortalEffect instance exists and
 * reports isCompleted.
 */
using UnityEngine;

/// <summary>
/// waits until PortalEffect.instance marks itself as complete
/// </summary>
public class EvtWaitForPortalEffect : CutSceneEvent {
	public static EvtWaitForPortalEffect create() {
		EvtWaitForPortalEffect evt = (EvtWaitForPortalEffect)ScriptableObject.CreateInstance(typeof(EvtWaitForPortalEffect));
		return evt;
	}
	
	public override void onActivate (CutScene cs) {
		
	}
	
	public override void onUpdate (CutScene cs) {
		// With no instance yet, the event keeps waiting.
		if (PortalEffect.instance != null && PortalEffect.instance.isCompleted) {
			setComplete();
		}
	}
}
