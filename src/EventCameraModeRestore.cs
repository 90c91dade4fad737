/*
 * Creates an EvtCameraModeRestore; this component has no settings of its own.
 */
using UnityEngine;

[AddComponentMenu ("CutScenes/EventCameraModeRestore")]
public class EventCameraModeRestore : CutSceneEventSimple {
	
	public override CutSceneEvent createEvent() {
		
		return EvtCameraModeRestore.create();
	}
}
