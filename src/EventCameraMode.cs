/*
 * Creates an EvtCameraMode that switches to the chosen mode, Free by default.
 */
using UnityEngine;

[AddComponentMenu ("CutScenes/EventCameraMode")]
public class EventCameraMode : CutSceneEventSimple {
	
	public CameraMgr.Mode mode = CameraMgr.Mode.Free;

	public override CutSceneEvent createEvent() {
		
		return EvtCameraMode.create(mode);
	}
}
