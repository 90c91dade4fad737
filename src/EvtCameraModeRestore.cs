/*
 * Cutscene event that pops the game manager's camera mode and resets whatever mode CameraMgr
 * reports after the pop. It then sends a message that hides depth of field and completes.
 */
using UnityEngine;

public class EvtCameraModeRestore : CutSceneEvent
{
    //==============================
    // METHODS

    public static EvtCameraModeRestore create()
    {
        EvtCameraModeRestore evt = (EvtCameraModeRestore)ScriptableObject.CreateInstance(typeof(EvtCameraModeRestore));
        return evt;
    }

    public override void onActivate(CutScene cs)
    {
        MyGameMgr.getInstance().popCameraMode();
        CameraMgr.instance.cameraMode.onReset();
        MyGameMgr.getInstance().objImageEffectMgr.SendMessage("onHideDepthOfField");
        setComplete();
    }
}
