/*
 * Listener on the same object as a WorldTarget that sets objToActivate to activeState when the
 * target is destroyed, or on restore if it was already destroyed; hits do nothing.
 */
using UnityEngine;

public class WorldTargetActivator : WorldTargetListener
{
    public GameObject objToActivate;
    public bool activeState = true;

    void Awake()
    {
        WorldTarget target = GetComponent<WorldTarget>();
        target.addListener(this);
    }

    public override void onWorldTargetHit()
    {
    }

    public override void onWorldTargetDestroy()
    {
        doActivate();
    }

    public override void onWorldTargetRestore()
    {
        WorldTarget target = GetComponent<WorldTarget>();
        if (target.hasBeenDestroyed())
        {
            doActivate();
        }
    }

    protected void doActivate()
    {
        GameUtil.setActiveState(objToActivate, activeState);
    }
}
