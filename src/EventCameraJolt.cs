/*
 * Creates an EvtCameraJolt from power and duration, which default to 20 and 0.5.
 */
using UnityEngine;

[AddComponentMenu ("CutScenes/EventCameraJolt")]
public class EventCameraJolt : CutSceneEventSimple {

	public float power = 20.0f;
	public float duration = 0.5f;


	public override CutSceneEvent createEvent() {

		return EvtCameraJolt.create(power, duration);
	}
}
