/*
 * Creates an EvtCameraLookAtObject aimed at the object named objLookAtName, using the height and
 * range fields.
 */
using UnityEngine;

[AddComponentMenu ("CutScenes/EventCameraLookAtObject")]
public class EventCameraLookAtObject : CutSceneEventSimple {

	public string objLookAtName;
	public float height = 1.5f;
	public float range = 3.0f;


	public override CutSceneEvent createEvent() {

		return EvtCameraLookAtObject.create(objLookAtName, height, range);
	}
}
