/*
 * Hittable, optionally destructible world object with saved state. onHit accepts hits of the
 * required damage types, records them, tells listeners, plays a hit effect and counts
 * hitsToDestroy down. Reaching zero runs notifyDestroyed, which deactivates the object, plays a
 * destroy effect and tells listeners. On save it stores the destroyed flag, position and rotation.
 * Awake deactivates a target saved as destroyed, and init level THREE restores the transform and
 * calls onWorldTargetRestore on listeners. WorldTargetHitInfo records one accepted hit.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldTargetHitInfo
{
    public Vector3 pos;
    public ItemDef.DamageType damageType;

    public WorldTargetHitInfo(Vector3 pos, ItemDef.DamageType damageType)
    {
        this.pos = pos;
        this.damageType = damageType;
    }
}

public class WorldTarget : GameBehaviourPersistent
{
    public bool resetOnSceneChange = true;
    public bool sendMsg;

    public ItemDef.DamageType[] damageTypesRequired;
    public GameObject prefabEffectHit;
    public GameObject prefabEffectDestroy;

    /// <summary>
    /// Counts remaining hits; zero or less means the target cannot be destroyed, and -1 is the
    /// default.
    /// </summary>
    public int hitsToDestroy = -1;

    protected List<WorldTargetHitInfo> listHits = new List<WorldTargetHitInfo>();

    public bool restorePositionAndRotation = true;
    public static string PROP_DESTROYED = "Destroy";
    public static string PROP_POS = "Pos";
    public static string PROP_ANGLES = "Angles";
    protected bool isDestroyed = false;

    protected List<WorldTargetListener> listeners = new List<WorldTargetListener>();

    void Awake()
    {
        GameMgr.registerGameBehaviour(this);

        // Saved destruction is applied only while the game is in PLAY state and only for
        // destroyable targets.
        if (MyGameMgr.globalState == MyGameMgr.GlobalState.PLAY)
        {
            DataTable dt = getDataTable();
            if (canDestroy() && dt.getBool(PROP_DESTROYED, false))
            {
                GameUtil.setActiveState(gameObject, false);
                isDestroyed = true;
            }
        }
    }

    public void addListener(WorldTargetListener listener)
    {
        if (!listeners.Contains(listener))
        {
            listeners.Add(listener);
        }
    }

    /// <summary>
    /// True only while hits remain: with hitsToDestroy 3, hits leave 2, 1 and then 0, the third
    /// destroys, and later hits no longer count down.
    /// </summary>
    public bool canDestroy()
    {
        if (hitsToDestroy > 0)
        {
            return true;
        }
        return false;
    }

    public bool hasBeenDestroyed()
    {
        return isDestroyed;
    }

    public override void onGameInit(InitLevel initLevel)
    {
        // Targets deactivated in Awake skip restoration, so listeners get no restore call for
        // them.
        if (isDestroyed)
        {
            return;
        }

        if (initLevel == InitLevel.THREE)
        {
            restoreData();
        }	
	}

    protected void restoreData()
    {
        // there maybe be no storage for this object
        if (!hasDataTable())
        {
            return;
        }

        DataTable dt = getDataTable();

        if (restorePositionAndRotation)
        {
            // Rotation is read only when a position was saved; storeData always writes both.
            if (dt.hasKey(PROP_POS))
            {
                Vector3 pos = dt.getVector3(PROP_POS);
                Vector3 rotAngles = dt.getVector3(PROP_ANGLES);
                transform.position = pos;
                transform.rotation = Quaternion.Euler(rotAngles);
            }
        }

        // tell the listeners
        foreach (WorldTargetListener listener in listeners)
        {
            listener.onWorldTargetRestore();
        }
    }

    public override void onGameSave()
    {
        storeData();
    }

    public void storeData()
    {
        // there maybe be no storage for this object
        if (!hasDataTable())
        {
            return;
        }

        DataTable dt = getDataTable();

        // Clearing first leaves exactly the three keys written below.
        dt.clear();
        dt.setBool(PROP_DESTROYED, isDestroyed);
        dt.setVector3(PROP_POS, transform.position);
        dt.setVector3(PROP_ANGLES, transform.rotation.eulerAngles);
    }

    public void reset()
    {
        listHits.Clear();
    }

    public void onHit(Vector3 pos, ItemDef.DamageType damageType)
    {
        bool typeValid = false;

        // An empty list accepts every damage type.
        if (damageTypesRequired.Length > 0)
        {
            for (int i = 0; i < damageTypesRequired.Length; i++)
            {
                if (damageType == damageTypesRequired[i])
                {
                    typeValid = true;
                    break;
                }
            }
        }
        else
        {
            typeValid = true;
        }

        if (!typeValid)
        {
            return;
        }

        // Listeners hear the hit before any destruction, and getHitCount and getLastHitPos already
        // include it.
        listHits.Add(new WorldTargetHitInfo(pos, damageType));

        foreach (WorldTargetListener listener in listeners)
        {
            listener.onWorldTargetHit();
        }

        if (prefabEffectHit != null)
        {
            GameObject objEffect = ObjectPoolMgr.instance.retrieveAutoObject(prefabEffectHit);
            // The effect is placed at the collider's centre, so a Collider is required when
            // prefabEffectHit is set.
            objEffect.transform.position = (GetComponent<Collider>().bounds.center);
            ObjectPoolMgr.instance.returnObject(objEffect, 2.0f, 0.3f);
        }

        if (canDestroy())
        {
            hitsToDestroy--;
            if (hitsToDestroy == 0)
            {
                notifyDestroyed(pos, damageType);
            }
        }
    }

    public void forceDestroy(Vector3 pos, ItemDef.DamageType damageType)
    {
        if (canDestroy())
        {
            // Works only while the target is still destroyable, so a destroyed target is not
            // notified twice through here.
            hitsToDestroy = 0;
            notifyDestroyed(pos, damageType);
        }
    }

    protected void notifyDestroyed(Vector3 pos, ItemDef.DamageType damageType)
    {
        isDestroyed = true;
        GameUtil.setActiveState(gameObject, false);

        if (prefabEffectDestroy != null)
        {
            // Instantiated rather than pooled; its particles stop after 1 second and the object is
            // destroyed after 2.
            GameObject objEffect = Instantiate(prefabEffectDestroy);
            objEffect.transform.position = (GetComponent<Collider>().bounds.center);
            ObjectPoolMgr.instance.disableParticles(objEffect, 1.0f);

            Destroy(objEffect, 2.0f);

            // shake some rigidbodies nearby
            Collider[] nearbyObjects = Physics.OverlapSphere(pos, 3f);
            // Runs only when prefabEffectDestroy is set; non-kinematic bodies within 3 units of
            // the hit point are woken.
            for (int i = 0; i < nearbyObjects.Length; i++)
            {
                if (nearbyObjects[i].GetComponent<Rigidbody>() != null && !nearbyObjects[i].GetComponent<Rigidbody>().isKinematic)
                {
                    nearbyObjects[i].GetComponent<Rigidbody>().WakeUp();
                }
            }
        }

        // tell the listeners
        foreach (WorldTargetListener listener in listeners)
        {
            listener.onWorldTargetDestroy();
        }
    }

    public Vector3 getLastHitPos()
    {
        if (listHits.Count > 0)
        {
            return listHits[listHits.Count - 1].pos;
        }

        // Zero vector when no hit has been recorded.
        return Vector3.zero;
    }

    public int getHitCount()
    {
        return listHits.Count;
    }

    public List<WorldTargetHitInfo> getHits()
    {
        // Returns the live list, so later hits and reset show through to callers.
        return listHits;
    }

    public override void onSceneChange()
    {
        if (resetOnSceneChange && getDataTable() != null)
        {
            getDataTable().persistent = false;
        }
    }
}
