/*
 * On its target's first accepted hit, dissolves the material over about 1.65 seconds and then
 * force-destroys the target as fire damage at the last hit position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorldTargetIceBarrier : WorldTargetListener 
{
    protected bool isMelting = false;

    void Awake()
    {
        WorldTarget target = GetComponent<WorldTarget>();
        target.addListener(this);
    }

    public override void onWorldTargetHit()
    {
        // Later hits during or after melting start no second coroutine.
        if (isMelting)
        {
            return;
        }

        isMelting = true;

        StartCoroutine(meltIce());
    }

    protected IEnumerator meltIce()
    {
        GetComponent<Renderer>().material.SetFloat(GameModel.PROP_DISSOLVE_POWER, 1.0f);

        bool done = false;
        float timeElapsed = 0;
        while (!done)
        {
            timeElapsed += Time.deltaTime;
            // Dissolve power is 1.5 - t, with t = elapsed / 1.5 capped at 1.1: at 0.75 s it is
            // 1.0, and the loop ends at 0.4.
            float t = timeElapsed / 1.5f;
            if (t >= 1.1f)
            {
                t = 1.1f;
                done = true;
            }
            GetComponent<Renderer>().material.SetFloat(GameModel.PROP_DISSOLVE_POWER, 1.5f - t);
            yield return null;
        }

        WorldTarget worldTarget = GetComponent<WorldTarget>();
        List<WorldTargetHitInfo> listHits = worldTarget.getHits();
        worldTarget.forceDestroy(worldTarget.getLastHitPos(), ItemDef.DamageType.FIRE);
    }
}
