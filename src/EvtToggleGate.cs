/*
 * Cutscene event that moves a gate to the requested open or closed state, then completes at once.
 */
using UnityEngine;

/// <summary>
/// event that opens/closes gates
/// </summary>
public class EvtToggleGate : CutSceneEvent {
	protected Gate gate;
	protected bool shouldBeOpen;
	
	public static EvtToggleGate create(Gate gate, bool shouldBeOpen) {
		EvtToggleGate evt = (EvtToggleGate)ScriptableObject.CreateInstance(typeof(EvtToggleGate));
		evt.gate = gate;
		evt.shouldBeOpen = shouldBeOpen;
		return evt;
	}
	
	public override void onActivate (CutScene cs) {
		// Checking isOpen first leaves a gate already in the requested state untouched.
		if (shouldBeOpen) {
			if (!gate.isOpen) {
				gate.open(true);
			}
		} else {
			if (gate.isOpen) {
				gate.close(true);
			}
		}
		setComplete();
	}
}
