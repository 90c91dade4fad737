/*
 * Cutscene event that moves the main camera to one named object's position, ignoring that object's
 * rotation. It then aims the camera at a second named object and completes.
 */
using UnityEngine;

public class EvtCameraPositionAndLookAt : CutSceneEvent
{
    protected string objNamePos;
    protected string objNameLookAt;

    //==============================
    // METHODS

    public static EvtCameraPositionAndLookAt create(string objNamePos, string objNameLookAt)
    {
        EvtCameraPositionAndLookAt evt = (EvtCameraPositionAndLookAt)ScriptableObject.CreateInstance(typeof(EvtCameraPositionAndLookAt));
        evt.objNamePos = objNamePos;
        evt.objNameLookAt = objNameLookAt;
        return evt;
    }

    public override void onActivate(CutScene cs)
    {
        Transform tPos = GameObject.Find(objNamePos).transform;

        Camera.main.transform.position = tPos.position;       

        Transform tLookAt = GameObject.Find(objNameLookAt).transform;
        // The rotation is computed after the move, so the look direction runs from the camera's
        // new position.
        Camera.main.transform.rotation = Quaternion.LookRotation(tLookAt.position - Camera.main.transform.position);
        setComplete();
    }
}
