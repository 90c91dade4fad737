/*
 * Once at init level THREE and then every game tick, sets each target's active state to stateSet
 * whenever every source's activeInHierarchy equals stateWatch.
 */
using UnityEngine;

public class WorldTargetWatcher : GameBehaviour 
{
    public GameObject[] objSource;
    public GameObject[] objTarget;

    public bool stateWatch;
    public bool stateSet;

    protected bool success;

	void Awake()
    {
        GameMgr.registerGameBehaviour(this);
    }

    protected void checkState()
    {
        success = true;
        for (int i = 0; i < objSource.Length; i++)
        {
            // Any mismatch fails the check; an empty objSource always passes, so targets are set
            // every tick.
            if (objSource[i].activeInHierarchy != stateWatch)
            {
                success = false;
            }
        }

        if (success)
        {
            for (int i = 0; i < objTarget.Length; i++)
            {
                objTarget[i].SetActive(stateSet);
            }
        }
    }

    public override void onGameInit(InitLevel initLevel)
    {
        if (initLevel == InitLevel.THREE)
        {
            checkState();
        }
    }

    public override void onGameTick()
    {
        checkState();
    }
}
