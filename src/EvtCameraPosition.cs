/*
 * Cutscene event that copies a transform's position and rotation onto the main camera and
 * completes. The transform is either found by object name at activation or supplied directly.
 */
using UnityEngine;

public class EvtCameraPosition : CutSceneEvent
{
    protected string objName;
    protected Transform t;

    //==============================
    // METHODS

    public static EvtCameraPosition create(string objName)
    {
        EvtCameraPosition evt = (EvtCameraPosition)ScriptableObject.CreateInstance(typeof(EvtCameraPosition));
        evt.objName = objName;
        evt.t = null;
        return evt;
    }

    public static EvtCameraPosition create(string objName, Transform t)
    {
        EvtCameraPosition evt = (EvtCameraPosition)ScriptableObject.CreateInstance(typeof(EvtCameraPosition));
        evt.objName = objName;
        evt.t = t;
        return evt;
    }   

    public override void onActivate(CutScene cs)
    {
        Transform tmp = t;
        // A found named object wins over the supplied transform. A null name or a missing object
        // falls back to t, so create(name, t) uses t only when the name finds nothing.
        if (objName != null)
        {
            GameObject obj = GameObject.Find(objName);
            if (obj != null)
            {
                tmp = obj.transform;
            }
        }

        Camera.main.transform.position = tmp.position;
        Camera.main.transform.rotation = tmp.rotation;

        setComplete();
    }
}
