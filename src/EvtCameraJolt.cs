/*
 * Cutscene event that shakes the camera around the main camera's current position with the stored
 * power and duration. It completes in the same call, without waiting for the shake to end, and
 * skipping does nothing.
 */
using UnityEngine;

public class EvtCameraJolt : CutSceneEvent
{
    protected float power = 20.0f;
    protected float duration = 0.5f;

    //==============================
    // METHODS

    public static EvtCameraJolt create(float power, float duration)
    {
        EvtCameraJolt evt = (EvtCameraJolt)ScriptableObject.CreateInstance(typeof(EvtCameraJolt));
        evt.power = power;
        evt.duration = duration;
        return evt;
    }

    public override void onActivate(CutScene cs)
    {
        CameraMgr.instance.shakeCamera(CameraMgr.instance.camMain.transform.position, power, duration);
        setComplete();
    }

    public override void onSkip(CutScene cs) {}
}
