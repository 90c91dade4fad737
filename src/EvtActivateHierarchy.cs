/*
 * Cutscene event that turns a whole object hierarchy on or off recursively when activated, then
 * completes at once; skipping does no work of its own.
 */
using UnityEngine;

public class EvtActivateHierarchy : CutSceneEvent
{
    protected GameObject objRoot;
    protected bool       activeState;

    public static EvtActivateHierarchy create(GameObject objRoot, bool activeState)
    {
        EvtActivateHierarchy evt = (EvtActivateHierarchy)ScriptableObject.CreateInstance(typeof(EvtActivateHierarchy));
        evt.objRoot = objRoot;
        evt.activeState = activeState;
        return evt;
    }

    public override void onActivate(CutScene cs)
    {
        // A null root is tolerated: the event still completes and does not stall the cutscene.
        if (objRoot != null)
        {
            GameUtil.setActiveRecursively(objRoot.transform, activeState);
        }

        setComplete();
    }

    public override void onSkip(CutScene cs) {}
}
