/*
 * Creates an EvtCameraShake from the magnitude vector, interval, speed and duration fields, each
 * with the default given here.
 */
using UnityEngine;

[AddComponentMenu ("CutScenes/EventCameraShake")]
public class EventCameraShake : CutSceneEventSimple {

	public Vector3 shakeMagnitude = new Vector3(0.5f, 0.3f, 0f);
	public float shakeInterval = 2.0f;
	public float speed = 0.35f;
	public float duration = 5.0f;


	public override CutSceneEvent createEvent() {

		return EvtCameraShake.create(shakeMagnitude, shakeInterval, speed, duration);
	}
}
