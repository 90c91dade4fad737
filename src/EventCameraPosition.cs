/*
 * Creates an EvtCameraPosition for the named position object and also passes tPositionFallback.
 */
using UnityEngine;

[AddComponentMenu ("CutScenes/EventCameraPosition")]
public class EventCameraPosition : CutSceneEventSimple {

	public string objPositionName;
	public Transform tPositionFallback;


	public override CutSceneEvent createEvent() {
	
		return EvtCameraPosition.create(objPositionName, tPositionFallback);
	}
}
