/*
 * Cutscene event that makes each listed Rigidbody kinematic when physics is disabled and
 * non-kinematic when enabled, then completes immediately.
 */
using UnityEngine;

/// <summary>
/// event that enables/disables physics on a group of objects
/// </summary>
public class EvtTogglePhysics : CutSceneEvent {
	protected bool enablePhysics;
	protected GameObject[] objects;
	
	public static EvtTogglePhysics create(bool enablePhysics, GameObject[] objects) {
		EvtTogglePhysics evt = (EvtTogglePhysics)ScriptableObject.CreateInstance(typeof(EvtTogglePhysics));
		evt.objects = objects;
		evt.enablePhysics = enablePhysics;
		return evt;
	}
	
	public override void onActivate (CutScene cs) {
		for (int i = 0; i < objects.Length; i++) {
			// Null entries and objects without a Rigidbody are skipped silently.
			if (objects[i] != null && objects[i].GetComponent<Rigidbody>() != null) {
				objects[i].GetComponent<Rigidbody>().isKinematic = !enablePhysics;
			}
		}
		
		setComplete();
	}
}
