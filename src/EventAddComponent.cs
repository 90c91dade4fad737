/*
 * Creates an EvtAddComponent naming both the target object and the component type as strings.
 */
using UnityEngine;

[AddComponentMenu ("CutScenes/EventAddComponent")]
public class EventAddComponent : CutSceneEventSimple {

	public string objName;
	public string compName;


	public override CutSceneEvent createEvent() {

		return EvtAddComponent.create(objName, compName);
	}
}
