/*
 * When the event is created, not when it plays, makes sure the main camera has an Animation with
 * autoplay off and registers the clip under its own name. The returned event plays it once at
 * clipSpeed, optionally waiting for it to finish.
 */
using UnityEngine;

[AddComponentMenu ("CutScenes/EventCameraAnimation")]
public class EventCameraAnimation : CutSceneEventSimple {

	public AnimationClip clip;
	public bool waitForFinish = false;
	public float clipSpeed = 1.0f;


	public override CutSceneEvent createEvent() {
		
		if ( Camera.main.gameObject.GetComponent<Animation>() == null) {
			Camera.main.gameObject.AddComponent(typeof(Animation));
		}
	
		Camera.main.gameObject.GetComponent<Animation>().playAutomatically = false;
		Camera.main.gameObject.GetComponent<Animation>().AddClip(clip, clip.name);

		return EvtPlayAnimation.create(clip.name, Camera.main.gameObject, waitForFinish, 0, clipSpeed, WrapMode.Once, false);
	}
}
