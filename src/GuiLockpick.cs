/*
 * Runs the lockpicking minigame. setKeyLock picks a random hidden unlock direction and an open
 * angle, and calcMinDot turns skill values and the lock level into an aiming threshold. Touch
 * callbacks record each finger's state in swipeTouchInfo. While the lock is locked, Update calls
 * updateLockpicking every frame: the first active finger aims the pick, and its direction from
 * screen center is scored against the unlock direction. Holding a second finger turns the lock and
 * tests the aim. Good aim unlocks the lock. With poor aim, turning past 15 degrees breaks a pick
 * in a coroutine that consumes one Lockpick item and ends the minigame when none remain.
 */
using UnityEngine;
using System.Collections;

public class GuiLockpick : SimpleGUIElement
{
    public static GuiLockpick instance;

    public SimpleObject objLock;
    public SimpleObject objLockpick1;
    public AudioClip clipUnlock;
    public AudioClip clipLockpickBreak;
    public SimpleText txtTitle;
    /// <summary>
    /// Fractions of the screen height; init converts them to the pixel band that isInBounds
    /// accepts.
    /// </summary>
    public float minRelY = 0f;
    public float maxRelY = 1f;
    public float sensitivity = 30;
    public int Xlimit = 30;
    protected float screenYMin;
    protected float screenYMax;
    protected Transform tCamMain;
    protected float tmp;
    protected float tmp2;
    protected RaycastHit hitInfo;
    protected int touchCount = 0;
    /// <summary>
    /// Size of the ring buffers of per-move deltas that are averaged into xaggregate and
    /// yaggregate.
    /// </summary>
    protected static int SMOOTHING = 10;
    protected float[] xDeltas = new float[SMOOTHING];
    protected float[] yDeltas = new float[SMOOTHING];
    private float ymove = 0f;
    private float xmove = 0f;
    private int iteration;
    protected Ray ray = new Ray(Vector3.zero, Vector3.forward);

    protected KeyLock keyLock;
    protected Vector2 vUnlockDir;
    protected float timeShowGameGui;
    protected int activeFinger1;
    protected int activeFinger2;
    protected Vector2 scratchDiff1;
    protected Vector2 scratchDiff2;
    protected float scratchDistance1;
    protected float scratchDistance2;
    protected Vector2 lastPosTurn;
    protected Vector2 center;
    protected Vector2 pickDir;
    protected float dot;
    protected float unlockAngle;
    protected bool lockPickReady;
    protected float timeLastSkillIncrease;

    /// <summary>
    /// Indexed directly by finger id, so ids passed to the touch callbacks must be below
    /// MAX_TOUCHES.
    /// </summary>
    protected SwipeTouchInfo[] swipeTouchInfo = new SwipeTouchInfo[InputHandler.MAX_TOUCHES]; 

    protected float turnSpeed = 0.25f;
        
    /// <summary>
    /// Threshold that the aim dot must reach to unlock; calcMinDot recomputes it.
    /// </summary>
    protected float minDotUnlock = .9f;

    public float xaggregate = 0;
    private float yaggregate = 0;

    void Awake()
    {
        instance = this;

        for(int x=0; x<InputHandler.MAX_TOUCHES; x++)
        {
            swipeTouchInfo[x] = new SwipeTouchInfo();
        }
    }

    public override void init()
    {
        // Bounds, screen center and GUI camera are cached here, so init must run before touches
        // are processed.
        screenYMin = minRelY * Screen.height;
        screenYMax = maxRelY * Screen.height;
        SimpleGUI.instance.addElement(this, true);
        tCamMain = Camera.main.transform;
        center = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
        myCam = SimpleGUI.instance.getCamera();
    }

    public void  resetInputDeltas ()
    {
        xDeltas = new float[SMOOTHING];
        yDeltas = new float[SMOOTHING];
    }

    public void  resetSwipeTouches ()
    {
        for(int x=0; x<InputHandler.MAX_TOUCHES; x++)
        {
            swipeTouchInfo[x].isActivated = false;
        }
    }

    public void  resetSwipeTouchPositions ()
    {
        for(int x=0; x<InputHandler.MAX_TOUCHES; x++)
        {
            swipeTouchInfo[x].posActivateStart = swipeTouchInfo[x].posCurrent;
        }
    }

    public void  setKeyLock (KeyLock keyLock)
    {
        this.keyLock = keyLock;
        objLock.transform.rotation = Quaternion.identity;
        objLockpick1.myObject.transform.localPosition = Vector3.zero;

        // The lock opens to -35 or 35 degrees with equal chance. Only opening in that direction
        // avoids the harder snap-back in updateLockpicking.
        if(Random.Range(0, 100) < 50)
        {
            unlockAngle = -35;
        }
        else
        {
            unlockAngle = 35;
        }

        // insideUnitCircle can return the zero vector, which has no direction to normalize, so it
        // falls back to right.
        this.vUnlockDir = Random.insideUnitCircle;
        if(this.vUnlockDir == Vector2.zero)
        {
            this.vUnlockDir = Vector2.right;
        }

        this.vUnlockDir.Normalize();

        calcMinDot();

        txtTitle.setText("Pick Lock (" + keyLock.lockLevel.ToString() + ")");

        lockPickReady = true;
    }

    /// <summary>
    /// Starts at 0.5, subtracts the pick-lock and stealth-action percentages, adds 0.1 per lock
    /// level, then clamps to 0..1. For example, 0.2 pick lock, lock level 3 and 0.1 stealth give
    /// 0.5 - 0.2 + 0.3 - 0.1 = 0.5, which accepts aim within 60 degrees of the unlock direction.
    /// </summary>
    protected void  calcMinDot ()
    {
        minDotUnlock = .5f;
        minDotUnlock -= GameActorPlayer.instance.attMgr.getAttributeValueAsPercent(Attribute.AttributeId.PICK_LOCK);
        minDotUnlock += (int) keyLock.lockLevel * .1f;
        minDotUnlock -= GameActorPlayer.instance.attMgr.getAttributeValueAsPercent(Attribute.AttributeId.STEALTH_ACTION);
        minDotUnlock = Mathf.Clamp(minDotUnlock, 0f, 1f);
    }

    public override bool  processActivated (Vector2 pos, int fingerId)
    {
        swipeTouchInfo[fingerId].posActivateStart = pos;
        swipeTouchInfo[fingerId].isActivated = true;
        // New delta buffers on every press keep movement from the previous touch out of the
        // averages.
        this.resetInputDeltas();
        return true;
    }

	public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId)
	{
        touchCount++;

        swipeTouchInfo[fingerId].posCurrent = pos;
        swipeTouchInfo[fingerId].posDelta = posDelta;

        // Ring buffer slot: iteration 12 writes slot 2, overwriting the oldest of the 10 samples.
        yDeltas[iteration % SMOOTHING] = posDelta.y;
        xDeltas[iteration % SMOOTHING] = posDelta.x;

        iteration++;

        xaggregate = 0;
        foreach (float t in xDeltas)
            xaggregate += t;
        // The sum over all slots is averaged, then scaled by sensitivity and frame time.
        xaggregate = xaggregate / SMOOTHING * sensitivity;
        xaggregate *= Time.deltaTime;

        yaggregate = 0;
        foreach (float t in yDeltas)
            yaggregate += t;
        yaggregate = yaggregate / SMOOTHING * sensitivity;
        yaggregate *= Time.deltaTime;

		return true;
    }

    void  Update ()
    {
        if(!isEnabled)
        {
            return;
        }

        if(keyLock.isLocked())
        {
            updateLockpicking();
        }
        else
        {
            objLock.transform.rotation = Quaternion.Slerp(objLock.transform.rotation, Quaternion.Euler(0, 0, unlockAngle), 2f * Time.deltaTime);

            // timeShowGameGui is set one second after an unlock, so the game GUI returns once that
            // delay has passed.
            if(Time.time > timeShowGameGui)
            {
                SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_GAME);

                // Never come back here
                timeShowGameGui = Time.time + 9999f;
            }
        }

        // touchCount counts move events in the current frame, so it is reset every frame.
        touchCount = 0;
    }

    protected bool  verifyHasLockpick ()
    {
        if(GameActorPlayer.instance.inventory.findItembyId("Lockpick") != null)
        {
            return true;
        }
        return false;
    }

    protected void  updateLockpicking ()
    {
        // Check input
        activeFinger1 = -1;
        // The two fingers are the first two activated slots in index order. None are chosen while
        // lockPickReady is false, such as during the break animation, so input is ignored then.
        activeFinger2 = -1;

        if(lockPickReady)
        {
            for(int x=0; x<InputHandler.MAX_TOUCHES; x++)
            {
                if(swipeTouchInfo[x].isActivated)
                {
                    if(activeFinger1 < 0)
                    {
                        activeFinger1 = x;
                    }
                    else if(activeFinger2 < 0)
                    {
                        activeFinger2 = x;
                    }
                }
            }
        }

        // Aim the pick at the lock
        dot = 0f;
        if(activeFinger1 > -1)
        {
            // On devices the aim follows the first finger every frame. In the editor it freezes
            // while a second finger is active, and pickDir keeps its last value.
            if(!Application.isEditor || activeFinger2 <= -1)
            {
                // getWorldPos gives the touch point on the GUI camera's near plane. Offsetting it
                // by the lock position gives the pick a target to LookAt.
                Vector3 screenPos = getWorldPos(swipeTouchInfo[activeFinger1].posCurrent) + objLock.transform.position;
                Vector3 objPos = objLock.transform.position; 
                Vector3 dirPoint = screenPos - objPos;
                objLockpick1.myObject.transform.LookAt(dirPoint);

                //calculate dot
                pickDir = swipeTouchInfo[activeFinger1].posCurrent - center;
            }

            //play lockpick scrape
            if(!objLockpick1.GetComponent<AudioSource>().isPlaying)
            {
                objLockpick1.GetComponent<AudioSource>().Play();
            }

            // The cosine of the angle between the aim and the unlock direction: 1 when aimed
            // exactly, 0 at 90 degrees, -1 when opposite.
            dot = Vector2.Dot(pickDir.normalized, vUnlockDir.normalized);
            Debug.Log("Lock dot: " + dot + ", minDot: " + minDotUnlock);

            if(activeFinger2 > -1)
            {
                Vector2 delta = swipeTouchInfo[activeFinger2].posDelta;
                float angleTurn = 0f;

                // The sign depends on which side of center the second finger is on, so a circular
                // motion turns the lock one consistent way. Moving up on the right half or right
                // on the bottom half adds, so counterclockwise finger motion gives a positive
                // turn.
                if(swipeTouchInfo[activeFinger2].posCurrent.x > center.x)
                {
                    angleTurn += delta.y * turnSpeed * Time.deltaTime;
                }
                else
                {
                    angleTurn -= delta.y * turnSpeed * Time.deltaTime;
                }

                if(swipeTouchInfo[activeFinger2].posCurrent.y < center.y)
                {
                    angleTurn += delta.x * turnSpeed * Time.deltaTime;
                }
                else
                {
                    angleTurn -= delta.x * turnSpeed * Time.deltaTime;
                }

                if(Mathf.Abs(angleTurn) > 0)
                {
                    // Play scrape sound, when angle changed
                    if(!objLock.GetComponent<AudioSource>().isPlaying)
                    {
                        objLock.GetComponent<AudioSource>().Play();
                    }

                    objLock.transform.RotateAround(Vector3.forward, angleTurn);
                }

                // Unlocking is tested only while the second finger is down and depends only on the
                // aim dot, not on how far the lock has turned.
                if(checkUnlock())
                {
                    // The skill reward scales with player level plus lock level. Marking the lock
                    // Unlocked switches Update to the opening animation.
                    GameActorPlayer.instance.onSkillSuccess(Attribute.AttributeId.PICK_LOCK, GameActorPlayer.instance.level + (int) keyLock.lockLevel);
                    keyLock.lockLevel = KeyLock.LockLevel.Unlocked;

                    GetComponent<AudioSource>().clip = clipUnlock;
                    GetComponent<AudioSource>().Play();

                    // A witnessed crime costs 100 reputation.
                    if(MyGameMgr.getInstance().isCrimeWitnessed())
                    {
                        GameActorPlayer.instance.modifyReputation(-100);
                    }

                    timeShowGameGui = Time.time + 1f;
                }
                else if(checkLockpickBreak())
                {
                    lockPickReady = false;
                    if(objLockpick1.GetComponent<AudioSource>().isPlaying)
                    {
                        objLockpick1.GetComponent<AudioSource>().Stop();
                    }

                    // Breaking a pick still trains the skill, but at most once every 5 seconds.
                    // The threshold is recomputed because the skill may have risen.
                    if(Time.time - timeLastSkillIncrease > 5f)
                    {
                        GameActorPlayer.instance.onSkillSuccess(Attribute.AttributeId.PICK_LOCK, GameActorPlayer.instance.level);
                        timeLastSkillIncrease = Time.time;
                        calcMinDot();
                    }

                    StartCoroutine(doPickBreak());
                }
            }
        }

        if(keyLock.isLocked())
        {
            // Worse aim pulls the lock back harder. With minDot 0.5 and dot 0.45 the factor 0.05
            // clamps to 0.1, a gentle pull, while dot -0.5 gives 1.0 and can snap the lock fully
            // back in one frame.
            float lockFactor = Mathf.Abs(minDotUnlock - dot);
            lockFactor = Mathf.Clamp(lockFactor, .1f, 1f); // Tranlate MinDot into angle limit chance

            // Lock shake
            objLock.transform.rotation = Quaternion.Slerp(objLock.transform.rotation, Quaternion.identity, Random.Range(.1f, lockFactor));
            // Turning against the chosen open direction is pulled back with a random fraction of
            // up to 1, whatever the aim.
            if(unlockAngle > 0f && getCurrentAngle() < 0f)
            {
                objLock.transform.rotation = Quaternion.Slerp(objLock.transform.rotation, Quaternion.identity, Random.Range(.1f, 1f));
            }
            else if(unlockAngle < 0f && getCurrentAngle() > 0f)
            {
                objLock.transform.rotation = Quaternion.Slerp(objLock.transform.rotation, Quaternion.identity, Random.Range(.1f, 1f));
            }
        }
    }

    /// <summary>
    /// Maps the 0..360 Euler z angle to -180..180, so 350 becomes -10.
    /// </summary>
    protected float getCurrentAngle ()
    {
        float currentAngle = objLock.transform.eulerAngles.z;

        if(currentAngle > 180)
        {
            currentAngle = currentAngle - 360;
        }

        return currentAngle;
    }

    protected bool  checkUnlock ()
    {
        if(dot >= minDotUnlock)
        {
            return true;
        }

        return false;
    }

    protected bool  checkLockpickBreak ()
    {
        // A break needs both poor aim and a turn of more than 15 degrees either way: 340 maps to
        // -20 and breaks, while 10 does not.
        if(dot < minDotUnlock)
        {
            float currentAngle = objLock.transform.eulerAngles.z;
            if(currentAngle > 180)
            {
                currentAngle = currentAngle - 360;
            }

            if(Mathf.Abs(currentAngle) > 15)
            {
                print("break angle: " + currentAngle + " > 15");
                return true;
            }
        }

        return false;
    }

    protected Vector3 getWorldPos(Vector2 touchPos)
    {
        // Only the ray's origin is used, which is the touch point on the GUI camera's near clip
        // plane.
        ray = myCam.ScreenPointToRay(new Vector3(touchPos.x, touchPos.y, myCam.nearClipPlane));
        return ray.origin;
    }

    protected IEnumerator  doPickBreak ()
    {
        GetComponent<AudioSource>().clip = clipLockpickBreak;
        GetComponent<AudioSource>().Play();

        // Animate lockpick going down (lose grip)
        Vector3 dropPosLocal = new Vector3(0, -10f, 0);
        float timeElapsed = 0;
        float timeToRelease = 1f;
        bool done = false;
        while(!done)
        {
            timeElapsed += Time.deltaTime;
            float completePercent = timeElapsed / timeToRelease;

            if(completePercent >= 1f)
            {
                completePercent = 1f;
                done = true;
            }

            // Lerping from the current position with a growing fraction reaches dropPosLocal
            // exactly when the fraction hits 1 after one second.
            objLockpick1.myObject.transform.localPosition = Vector3.Lerp(objLockpick1.myObject.transform.localPosition, dropPosLocal, completePercent);
            yield return null;
        }

        // Remove lockpick
        ItemInstance itemBroke = GameActorPlayer.instance.inventory.findItembyId("Lockpick");
        if(itemBroke != null)
        {
            // One Lockpick is consumed only after the drop animation. If none remain, the minigame
            // ends, and otherwise the pick is reset and ready again.
            GameActorPlayer.instance.inventory.consumeItemInstance(itemBroke);
        }

        if(!verifyHasLockpick())
        {
            lockPickReady = false;
            SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_GAME);
            MyGameMgr.getInstance().showMessage("You need a lockpick.");
        }
        else
        {
            objLockpick1.myObject.transform.localPosition = Vector3.zero;
            lockPickReady = true;
        }
    }

    /// <summary>
    /// Only the vertical band is checked; any x position is accepted.
    /// </summary>
    public override bool  isInBounds (Vector2 pos, int fingerId)
    {
        if(pos.y < screenYMin)
        {
            return false;
        }
        else if(pos.y > screenYMax)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Deactivation and release both store the last position and clear activation, so that finger
    /// stops counting in updateLockpicking. Only deactivation returns true.
    /// </summary>
    public override bool  processDeactivated (Vector2 pos, int fingerId)
    {
        swipeTouchInfo[fingerId].posCurrent = pos;
        swipeTouchInfo[fingerId].isActivated = false;
        return true;
    }

    public override bool  processReleased (Vector2 pos, int fingerId)
    {
        swipeTouchInfo[fingerId].posCurrent = pos;
        swipeTouchInfo[fingerId].isActivated = false;
        return false;
    }

    /// <summary>
    /// Single taps return false and double taps return true.
    /// </summary>
    public override bool  processSingleTap (Vector2 pos, int fingerId)
    {
        return false;
    }

    public override bool  processDoubleTap (Vector2 pos, int fingerId)
    {
        return true;
    }
}
