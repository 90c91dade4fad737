/*
 * Creates an EvtActivateHierarchy that sets objRoot to activeState, true by default.
 */
using UnityEngine;

[AddComponentMenu ("CutScenes/EventActivateHierarchy")]
public class EventActivateHierarchy : CutSceneEventSimple {

	public GameObject objRoot;
	public bool activeState = true;


	public override CutSceneEvent createEvent() {

		return EvtActivateHierarchy.create(objRoot, activeState);
	}
}
