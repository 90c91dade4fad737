/*
 * Cutscene event that sets CameraMgr's camera mode id to the stored value on activation and
 * completes immediately.
 */
using UnityEngine;

public class EvtCameraMode : CutSceneEvent
{
    protected CameraMgr.Mode camMode;

    //==============================
    // METHODS

    public static EvtCameraMode create(CameraMgr.Mode camMode)
    {
        EvtCameraMode evt = (EvtCameraMode)ScriptableObject.CreateInstance(typeof(EvtCameraMode));
        evt.camMode = camMode;
        return evt;
    }

    public override void onActivate(CutScene cs)
    {       
        CameraMgr.instance.cameraModeId = camMode;
        setComplete();
    }
}
