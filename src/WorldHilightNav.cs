/*
 * Shows a pooled text marker that points from the player toward this object, labelled with its
 * name and distance in metres. Awake registers the object with GameMgr so onFrame runs each frame.
 * With questNav entries, the marker appears only while one of their quest steps is current, and
 * its text leads with that quest's name. Without them, it appears only while the player rides and
 * the target is within range. The showHilight setter owns the pooled object, and onSceneChange
 * returns it to the pool.
 */
using UnityEngine;

public class WorldHilightNav : GameBehaviour
{
    public string navName;

    public WorldNavQuest[] questNav;

    public int hilightRange = 250;
    public int hilightMinRange = 10;

    protected Transform myTransform;

    protected int distance;
    protected Vector3 diff;
    protected GameObject objHilight;
    protected TextMesh txt;

    protected int questHilight = 0;

    /// <summary>
    /// Write-only switch: true fetches and places a marker once, false returns it to the pool, and
    /// setting the same value again does nothing.
    /// </summary>
    protected bool showHilight
    {
        set
        {
            if (value)
            {
                if (objHilight == null)
                {
                    objHilight = ObjectPoolMgr.instance.retrieveAutoObject("particles/hilightWithText");
                    objHilight.transform.position = transform.position;
                    txt = objHilight.GetComponent<TextMesh>();
                }
            }
            else
            {
                if (objHilight != null)
                {
                    ObjectPoolMgr.instance.returnObject(objHilight);
                    objHilight = null;
                    txt = null;
                }
            }
        }
    }

    void Awake()
    {
        if (GameMgr.instance == null)
        {
            // this happens w/ map icons trying to nav before the game init is setup.
            return;
        }

        if (!Util.isValid(navName))
        {
            navName = gameObject.name;
        }

        GameMgr.registerGameBehaviour(this);
        updateFrame = true;

        myTransform = GetComponent<Transform>();
    }

    public override void onGameInit(InitLevel level)
    {
    }

    public override void onFrame()
    {
        // A range of zero or less stops all updates in both modes, even though quest mode never
        // compares distance with the range.
        if (hilightRange <= 0)
        {
            return;
        }

        if (CutScene.cutSceneIsRunning)
        {
            showHilight = false;
            return;
        }

        if (questNav.Length > 0)
        {
            // The first entry whose step is current wins; -1 means none matched.
            questHilight = -1;
            for (int j = 0; j < questNav.Length; j++)
            {
                if (GameActorPlayer.instance.questMgr.isStepActiveCurrent(questNav[j].questNameActive, questNav[j].questStepActive))
                {
                    questHilight = j;
                    break;
                }
            }

            if (questHilight < 0)
            {
                showHilight = false;
                return;
            }

            showHilight = true;
            diff = myTransform.position - GameActorPlayer.instance.myTransform.position;
            distance = (int)diff.magnitude;
            if (GetComponent<Collider>() != null)
            {
                // Distance is measured to the collider's near side: for example, 40 units to the
                // centre with bounds 12 wide gives 40 - 6 = 34m, and negative results clamp to 0.
                distance -= (int)(GetComponent<Collider>().bounds.size.x * 0.5f);
            }
            if (distance < 0)
            {
                distance = 0;
            }

            txt.text = GameActorPlayer.instance.questMgr.getQuestInstance(questNav[questHilight].questNameActive).def.name + "\n" + navName + "\n" + distance + "m";

            // The marker eases toward a point 100 units from the player in the target's direction,
            // so it sits at a fixed radius rather than on the target.
            objHilight.transform.position = Vector3.Lerp(objHilight.transform.position, GameActorPlayer.instance.myTransform.position + diff.normalized * 100, Time.deltaTime * 10);
        }
        else
        {
            if (!GameActorPlayer.instance.isRiding)
            {
                showHilight = false;
                return;
            }

            diff = myTransform.position - GameActorPlayer.instance.myTransform.position;

            distance = (int)diff.magnitude;
            // Hidden when farther than hilightRange or within hilightMinRange; with the defaults
            // it shows for 10 < distance <= 250.
            if (distance > hilightRange || distance <= hilightMinRange)
            {
                showHilight = false;
                return;
            }

            showHilight = true;

            diff = myTransform.position - GameActorPlayer.instance.myTransform.position;

            distance = (int)diff.magnitude;
            if (GetComponent<Collider>() != null)
            {
                distance -= (int)(GetComponent<Collider>().bounds.size.x * 0.5f);
            }
            if (distance < 0)
            {
                distance = 0;
            }

            txt.text = navName + "\n" + distance + "m";

            objHilight.transform.position = Vector3.Lerp(objHilight.transform.position, GameActorPlayer.instance.myTransform.position + diff.normalized * 100, Time.deltaTime * 10);
        }
    }

    public override void onSceneChange()
    {
        if (objHilight != null)
        {
            ObjectPoolMgr.instance.returnObject(objHilight);
            objHilight = null;
            txt = null;
        }
    }
}
