/*
 * Cutscene event that replaces a TransformShaker on a named object with a new one set to the given
 * pulse count, power and duration. It completes immediately, and a missing object is skipped.
 */
using UnityEngine;

/// <summary>
/// adds a TransformShaker to the given GameObject.
/// </summary>
public class EvtTransformShaker : CutSceneEvent {
	protected string objName;
	protected int numPulses;
	protected float pulsePower;
	protected float pulseDuration;
	
	public static EvtTransformShaker create(string objName, int numPulses, float pulsePower, float pulseDuration) {
		EvtTransformShaker evt = (EvtTransformShaker)ScriptableObject.CreateInstance(typeof(EvtTransformShaker));
		evt.objName = objName;
		evt.numPulses = numPulses;
		evt.pulsePower = pulsePower;
		evt.pulseDuration = pulseDuration;
		return evt;
	}
	
	public override void onActivate (CutScene cs) {
		GameObject obj = GameObject.Find(objName);
		if (obj != null) {
			// remove any existing shakers
			TransformShaker shaker = obj.GetComponent<TransformShaker>();
			if (shaker != null) {
				// Destroy is deferred to the end of the frame, so the old and new shaker briefly
				// coexist.
				Destroy(shaker);
			}
			
			// add a new shaker
			shaker = obj.AddComponent<TransformShaker>();
			shaker.numPulses = numPulses;
			shaker.pulseDuration = pulseDuration;
			shaker.pulsePower = pulsePower;
		}
		setComplete();
	}
}
