/*
 * Exit point that moves the player to another scene. It fires when the player enters its trigger,
 * or from onActivate when tapToActivate is set. It must first pass several gates: once per Start,
 * a two-second delay, unlock conditions, the KeyLock and the vehicle rule. Firing keeps the GUI
 * alive across loading, plays any animation and sound, and starts a fade out targeting this
 * object. onFadeOutComplete then saves, records the destination scene and link target, and loads
 * the "GameLoader" scene.
 */
using UnityEngine;

public class ZoneConnection : MonoBehaviour 
{
    public bool showOnLocalMap = true;
	public string targetSceneName;
    public string targetObjectName;

    public bool tapToActivate = false;

    protected bool hasFired = false;
    protected float minTimeActivate;

    public bool allowVehicleTransfer = false;
    public GameObject objToAnimate;

    public Transform tSaveWorldPos;

    public ConditionDef[] unlockConditions;
    public bool useLogicOR;
    public string msgConditions;
    protected ConditionalDataDef condDataDef;

    void Start()
    {
        condDataDef = new ConditionalDataDef();
        if (unlockConditions != null)
        {
            for (int i = 0; i < unlockConditions.Length; i++)
            {
                if (unlockConditions[i] != null)
                {
                    // Null entries are skipped.
                    condDataDef.addCondition(unlockConditions[i]);
                }
            }
        }

        // Activations before this time are ignored: a Start at time 10 allows the first one at 12.
        minTimeActivate = Time.time + 2.0f;
        hasFired = false;

        if (tapToActivate)
        {
            // Tap-activated connections move to the activatable layer and ignore trigger entry.
            gameObject.layer = MyGameMgr.LAYER_ACTIVATABLE;
        }

        if (MyGameMgr.isVR)
        {
            WorldHilightNav navScript = GetComponent<WorldHilightNav>();
            if (navScript == null)
            {
                // In VR, a WorldHilight is added unless a WorldHilightNav already marks this
                // object.
                gameObject.AddComponent<WorldHilight>();
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (tapToActivate)
        {
            return;
        }

        if (other.gameObject.layer != MyGameMgr.LAYER_PLAYER)
        {
            return;
        }

        onActivate();
    }

    public void onActivate()
    {
        if (hasFired)
        {
            return;
        }

        if (Time.time < minTimeActivate)
        {
            return;
        }

        if (!condDataDef.isConditionsMet(useLogicOR))
        {
            if (Util.isValid(msgConditions))
            {
                MyGameMgr.getInstance().showMessage(msgConditions);
            }
            return;
        }

        // Checked after the conditions, so KeyLock.tryActivate is not called when they fail.
        if (!KeyLock.tryActivate(gameObject))
        {
            return;
        }

        if (GameActorPlayer.instance.isRiding && !allowVehicleTransfer)
        {
            MyGameMgr.getInstance().showMessage("You must first exit your vehicle.");
            return;
        }

        // Set only after every gate passes, so a refused attempt can be retried.
        hasFired = true;

        // Keeps the GUI object across the level load that follows.
        DontDestroyOnLoad(SimpleGUI.instance.gameObject);

        if (objToAnimate != null)
        {
            if (objToAnimate.GetComponent<Animation>() != null)
            {
                objToAnimate.GetComponent<Animation>().Play();
            }
            if (objToAnimate.GetComponent<AudioSource>() != null)
            {
                objToAnimate.GetComponent<AudioSource>().Play();
            }
        }

        GuiFadeMgr.instance.fadeOut(0, 1, gameObject);
    }


    public void onFadeOutStart()
    {

    }

    public void onFadeOutComplete()
    {
        if (GameActorPlayer.instance.isDead())
        {
            // A dead player gets the screen faded back in and no scene change.
            GuiFadeMgr.instance.fadeIn(0, 1, gameObject);
            return;
        }

        if (tSaveWorldPos != null)
        {
            // Moved before saving, so the saved game places the player at tSaveWorldPos.
            GameActorPlayer.instance.myTransform.position = tSaveWorldPos.position;
        }

        if (GameActorPlayer.instance.isRiding && !allowVehicleTransfer)
        {
            return;
        }

        GameState.saveGame(GameConfig.activeSlotIndex);

        GameActorPlayer.instance.currentScene = targetSceneName;
        GameConfig.setLinkTarget(targetObjectName);

        MyGameMgr.globalState = MyGameMgr.GlobalState.LOADING;

        // The watch value is set to 1 only once AD_INTERVAL has passed since the last ad and an ad
        // is ready.
        if (AdMgr.timeSinceAd() > AdMgr.AD_INTERVAL)
        {
            if (AdMgr.instance.isAdReady())
            {
                AdMgr.instance.setAdWatchValue(1);
            }
        }
        GameMgr.instance.notifyChangeScene();

        // A persistent vehicle is told of the scene change before loading.
        if (GameActorPlayer.instance.isRiding)
        {
            if (GameActorPlayer.instance.getEffectRidable().isPersistent())
            {
                GameEffectRidablePersistent vehicle = (GameEffectRidablePersistent)GameActorPlayer.instance.getEffectRidable();
                vehicle.notifyPersistentSceneChange();
            }
        }

        Application.LoadLevel("GameLoader");
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        if (GetComponent<Collider>() != null)
        {
            // Editor-only cyan sphere of radius 1 at the collider's centre.
            Gizmos.DrawSphere(GetComponent<Collider>().bounds.center, 1);
        }
    }

    void OnDrawGizmosSelected()
    {

    }
}
