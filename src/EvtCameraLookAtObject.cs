/*
 * Cutscene event that finds a scene object by name and places the main camera height above it and
 * range ahead of it. It then aims the camera back at that raised point and completes.
 */
using UnityEngine;

public class EvtCameraLookAtObject : CutSceneEvent
{
    protected string objName;   
    protected float   height = 1.5f;
    protected float   range = 3.0f;

    //==============================
    // METHODS

    public static EvtCameraLookAtObject create(string objName, float height, float range)
    {
        EvtCameraLookAtObject evt = (EvtCameraLookAtObject)ScriptableObject.CreateInstance(typeof(EvtCameraLookAtObject));
        evt.objName = objName;
        evt.range = range;
        evt.height = height;
        return evt;
    }

    public override void onActivate(CutScene cs)
    {
        Transform t = GameObject.Find(objName).transform;
        // The offset follows the object's own forward axis, so the camera always views the object
        // from its front.
        Camera.main.transform.position = t.position + new Vector3(0, height, 0) + (range * t.forward);
        Camera.main.transform.rotation = Quaternion.LookRotation(t.position + new Vector3(0, height, 0) - Camera.main.transform.position);

        setComplete();
    }
}
