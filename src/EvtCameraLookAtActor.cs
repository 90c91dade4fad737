/*
 * Cutscene event that snaps the main camera to a point offset from an actor, turns it to look at
 * the actor, and completes in the same call.
 */
using UnityEngine;

public class EvtCameraLookAtActor : CutSceneEvent
{
    protected Actor   actor;
    protected Vector3 dirFromActor;   
    protected float   height = 1.5f;
    protected float   range = 3.0f;

    //==============================
    // METHODS

    public static EvtCameraLookAtActor create(Actor actor, Vector3 dirFromActor, float height, float range)
    {
        EvtCameraLookAtActor evt = (EvtCameraLookAtActor)ScriptableObject.CreateInstance(typeof(EvtCameraLookAtActor));
        evt.actor = actor;
        evt.dirFromActor = dirFromActor;
        evt.range = range;
        evt.height = height;
        return evt;
    }

    public override void onActivate(CutScene cs)
    {
        Transform t = actor.myTransform;
        // With height 1.5, range 3 and direction (0,0,1), the camera goes to actor+(0,1.5,3) and
        // looks back at actor+(0,1.5,0). The direction is not normalized, so its length scales
        // range.
        Camera.main.transform.position = t.position + new Vector3(0, height, 0) + (range * dirFromActor);
        Camera.main.transform.rotation = Quaternion.LookRotation(t.position + new Vector3(0, height, 0) - Camera.main.transform.position);

        setComplete();
    }
}
