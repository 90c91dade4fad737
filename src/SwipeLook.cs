/*
 * Turns swipe, mouse and gamepad input into a yaw angle for the player object and a pitch angle
 * for the camera-control transform, then eases both toward those angles every frame. The input
 * handlers only change angleY and angleUp and call updateLook, which clamps the pitch and builds
 * the target quaternions. LateUpdate slerps the transforms toward those targets, detects
 * two-finger gestures and casts from the main camera to find the looked-at object. lookAtObject
 * and clearLook keep the reference fields and the on-screen label in step with that object, while
 * taps ray-cast into the scene to send an activate message or to aim at an enemy. init must run
 * before any input or LateUpdate, because it resolves the player and camera transforms and builds
 * the layer masks.
 */
using UnityEngine;

[AddComponentMenu("SimpleGUI/SwipeLook")]
public class SwipeLook : SimpleGUIElement
{
    /// <summary>
    /// Message name that processSingleTap sends to a tapped object within activateRange; the object
    /// need not have a receiver.
    /// </summary>
    public static string MSG_ACTIVATE = "onActivate";
    /// <summary>
    /// GameObject name looked up after each level load to find a sky camera, whose rotation then
    /// copies the main camera.
    /// </summary>
    public static string SKY_CAMERA = "SkyCamera";

    public GameObject target; // this is typically the playerobject

    /// <summary>
    /// Each layer index listed here is OR-ed into both the look mask and the tap mask during init.
    /// </summary>
    public int[] lookLayers; // input layers, for crosshair onscreen
    
    private float ymove = 0;
    private float xmove = 0;
    
    /// <summary>
    /// Frame counter; taken modulo SMOOTHING, it picks the slot in xDeltas and yDeltas that the
    /// newest sample overwrites.
    /// </summary>
    private int iteration = 0;
    
    public float xaggregate = 0;
    private float yaggregate = 0;
    
    public float turnSpeed = 20f;
    
    public InputHandler.ControllerInput controlAxisX;
    public InputHandler.ControllerInput controlAxisY;
    protected int layerMaskLook = 0;
    protected int layerMaskTap = 0;
    protected int layerMaskNpcModel = 0;

    /// <summary>
    /// Fractions of the screen size that init converts to pixel limits; isInBounds tests only the
    /// vertical pair. On a 1080-pixel-high screen, touches are accepted between 216 and 918.
    /// </summary>
    public float minRelX = 0.3f;
    public float maxRelX = 0.7f;
    public float minRelY = 0.2f;
    public float maxRelY = 0.85f;

    protected float screenXMin;
    protected float screenXMax;
    protected float screenYMin;
    protected float screenYMax;

    public float lookRange = 2f;
    public SimpleText labelLookAt;

    protected GameObject skyCameraObject = null;
    protected Transform tSky = null;

    protected Transform tPlayer;
    /// <summary>
    /// Scales the averaged input; the controller path multiplies by a further 5 and the mouse path
    /// by 3.
    /// </summary>
    public float sensitivity = 30f;
    /// <summary>
    /// Camera pitch in degrees, which updateLook keeps between -45 and 40.
    /// </summary>
    public float angleUp = 0f;
    /// <summary>
    /// Player yaw in degrees; it accumulates without being wrapped.
    /// </summary>
    public float angleY = 0f;

    private int Xlimit = 30;
    /// <summary>
    /// When set and lockCollider is not null, LateUpdate re-aims at the collider's centre every
    /// frame; any new touch clears it.
    /// </summary>
    public bool lockOnTarget { get; set; }

    protected float lastTurnSpeed = 0f;
    protected Vector2 targetAngles;
    protected Vector2 posLookLabel = new Vector2(0.5f, 0.1f);
    protected Vector2 currentAngleUp;
    /// <summary>
    /// Targets for the player and camera-control rotations; LateUpdate eases the transforms toward
    /// them rather than setting them directly.
    /// </summary>
    protected Quaternion qPlayerTarget;
    protected Quaternion qCamTarget;

    protected Transform tCamControl;
    protected Transform tCamMain;

    protected float tmp;
    protected float tmp2;
    protected float lastLookUpSpeed = 0f;

    protected Collider lockCollider = null;

    public float activateRange = 3f;
    public float targetEnemyRange = 20f;
    protected float accumulateSwipeTurn = 0f;

    protected RaycastHit hitInfo;
    protected GameObject objLookAt = null;

    /// <summary>
    /// Counts processActiveContinued calls since the last LateUpdate, which reads and then zeroes
    /// it; a value above one means at least two fingers moved in that frame.
    /// </summary>
    protected int touchCount;
    public bool isMultiTouch { get; set; }
    protected int activeFinger1;
    protected int activeFinger2;
    protected Vector2 scratchDiff1;
    protected Vector2 scratchDiff2;
    protected float scratchDistance1;
    protected float scratchDistance2;
    
    /// <summary>
    /// Ring buffers of the last SMOOTHING samples; the view turns by their average, so one spike
    /// moves it by only a quarter of its size.
    /// </summary>
    protected float[] xDeltas = new float[SMOOTHING];
    protected float[] yDeltas = new float[SMOOTHING];
    protected static int SMOOTHING = 4;
    
    protected LootContainer lootContainer = null; // if looking at loot
    protected LootChest lootChest = null; // if looking at loot
    protected LootWorld lootWorld = null; // if resource spot
    
    protected WorldDoorway worldDoorway = null; // if looking at a doorway
    
    protected ZoneConnection zoneConnection = null; // if looking at a zone-rigged object

    protected Ray ray = new Ray(Vector3.zero, Vector3.forward);
    /// <summary>
    /// Indexed directly by fingerId, so finger ids must stay below InputHandler.MAX_TOUCHES.
    /// </summary>
    protected SwipeTouchInfo[] swipeTouchInfo = new SwipeTouchInfo[InputHandler.MAX_TOUCHES];

    /// <summary>
    /// Fills every slot before any touch callback runs, because the handlers write into existing
    /// entries without creating them.
    /// </summary>
    private void Awake()
    {
        for (int i = 0; i < InputHandler.MAX_TOUCHES; i++)
        {
            swipeTouchInfo[i] = new SwipeTouchInfo();
        }        
    }

    public override void init()
    {
        guiLayer = -10;
        screenXMin = minRelX * Screen.width;
        screenXMax = maxRelX * Screen.width;
        screenYMin = minRelY * Screen.height;
        screenYMax = maxRelY * Screen.height;
        SimpleGUI.instance.addElement(this, true);
        
        // Takes the starting yaw from the player's current heading, so the first LateUpdate does
        // not swing the body around.
        target = GameObject.Find("Player");
        tPlayer = target.transform;
        qPlayerTarget = tPlayer.rotation;
        qCamTarget = Quaternion.identity;
        angleY = tPlayer.eulerAngles.y;

        tCamControl = GameActorPlayer.instance.getCamControlTransform();
        tCamMain = Camera.main.transform;

        // The tap mask covers the friendly and enemy layers plus lookLayers, the look mask only
        // lookLayers, and the NPC-model mask is used for the sphere cast in LateUpdate.
        layerMaskTap = 1 << MyGameMgr.LAYER_FRIENDLY;
        layerMaskTap |= 1 << MyGameMgr.LAYER_ENEMY;

        for (int i = 0; i < lookLayers.Length; i++)
        {
            layerMaskLook |= 1 << lookLayers[i];
            layerMaskTap |= 1 << lookLayers[i];
        }

        layerMaskNpcModel = 1 << MyGameMgr.LAYER_NPC_MODEL;
        layerMaskNpcModel |= 1 << MyGameMgr.LAYER_FRIENDLY;

        if (labelLookAt != null)
        {
            labelLookAt.setTextAnchor(TextAnchor.MiddleCenter);
        }
    }

    void OnLevelWasLoaded()
    {
        // Drops the look state so that no reference to an object from the previous scene survives,
        // then finds the new scene's sky camera.
        clearLook();
        skyCameraObject = GameObject.Find(SKY_CAMERA);
        if (skyCameraObject != null)
        {
            tSky = skyCameraObject.transform;
        }
        else
        {
            tSky = null;
        }
    }

    /// <summary>
    /// Swaps in zero-filled arrays, so the next averages start from rest instead of carrying over
    /// the previous gesture.
    /// </summary>
    public void resetInputDeltas()
    {
        xDeltas = new float[SMOOTHING];
        yDeltas = new float[SMOOTHING];
    }

    public void resetSwipeTouches()
    {
        for (int i = 0; i < InputHandler.MAX_TOUCHES; i++)
        {
            swipeTouchInfo[i].isActivated = false;
        }        
    }

    /// <summary>
    /// Makes each finger's current position its new start, so handleMultiTouch measures movement
    /// from this moment.
    /// </summary>
    public void resetSwipeTouchPositions()
    {
        for (int i = 0; i < InputHandler.MAX_TOUCHES; i++)
        {
            swipeTouchInfo[i].posActivateStart = swipeTouchInfo[i].posCurrent;
        }
    }

    public override void processController()
    {
        if (xDeltas == null)
        {
            resetInputDeltas();
        }

        // Controller yaw is the average of four samples × sensitivity × 5 × real frame time. For
        // example, a stick held at 1 with sensitivity 30 and a 0.02 s frame turns 3 degrees per
        // frame.
        if (controlAxisX != InputHandler.ControllerInput.None)
        {
            // x-axis (left right on screen, and x in world)
            xDeltas[iteration % SMOOTHING] = InputHandler.instance.mapControllerInput[controlAxisX].getAxis();
            // While the player is knocked down, the sample is still stored but xaggregate stays 0
            // and the yaw does not change.
            xaggregate = 0;
            if (!GameActorPlayer.instance.isKnockedDown())
            {
                xaggregate = 0;
                foreach (float ea in xDeltas)
                {
                    xaggregate += ea;
                }
                xaggregate = (xaggregate / SMOOTHING) * sensitivity * 5f;
                xaggregate *= SimpleGUI.instance.timeDeltaReal;
                angleY += xaggregate;
            }
        }

        // y-axis
        yaggregate = 0;
        // Controller pitch is not smoothed: the raw axis is scaled the same way, reduced to 70%,
        // and its sign depends on the invert option.
        if (controlAxisY != InputHandler.ControllerInput.None)
        {
            yaggregate = InputHandler.instance.mapControllerInput[controlAxisY].getAxis() * sensitivity * 5f;
            yaggregate *= SimpleGUI.instance.timeDeltaReal;
            if (MyGameMgr.optionInvertY)
            {
                angleUp += yaggregate * 0.7f;
            }
            else
            {
                angleUp -= yaggregate * 0.7f;
            }
        }

        // A left-button press counts as a tap at the centre of the screen, which is where the cast
        // in LateUpdate points.
        if (InputHandler.instance.mapControllerInput[InputHandler.ControllerInput.BtnLeft].getButtonDownConsume())
        {
            processSingleTap(new Vector2(Screen.width * 0.5f, Screen.height * 0.5f), 1);
        }

        // Advancing the counter after storing the sample sends the next sample to the following
        // slot.
        iteration++;
        updateLook();
    }

    public override void processMouseAndKey()
    {
        if (xDeltas == null)
        {
            resetInputDeltas();
        }

        xDeltas[iteration % SMOOTHING] = Input.GetAxis("Mouse X");
        xaggregate = 0;
        if (!GameActorPlayer.instance.isKnockedDown())
        {
            xaggregate = 0;
            foreach (float ea in xDeltas)
            {
                xaggregate += ea;
            }
            xaggregate = (xaggregate / SMOOTHING) * sensitivity;
            xaggregate *= Time.deltaTime;
            // The yaw applied here comes from the current Mouse X reading × sensitivity × 3 ×
            // Time.deltaTime.
            angleY += Input.GetAxis("Mouse X") * sensitivity * 3f * Time.deltaTime;
        }

        // y-axis
        yaggregate = Input.GetAxis("Mouse Y") * sensitivity * 3f * Time.deltaTime;
        if (MyGameMgr.optionInvertY)
        {
            angleUp += yaggregate;
        }
        else
        {
            angleUp -= yaggregate;
        }

        iteration++;
        updateLook();
    }

    /// <summary>
    /// A new finger records its start point and marks itself active. The smoothing buffers are
    /// cleared so an earlier swipe does not carry over, and lock-on is released.
    /// </summary>
    public override bool processActivated(Vector2 pos, int fingerId)
    {
        swipeTouchInfo[fingerId].posActivateStart = pos;
        swipeTouchInfo[fingerId].isActivated = true;
        resetInputDeltas();
        lockOnTarget = false;
        return true;
    }

    public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId)
    {
        touchCount++;
        swipeTouchInfo[fingerId].posCurrent = pos;
        // Only the first finger handled in a frame stores its pixel delta; any later finger writes
        // zeros, so two fingers damp the turn instead of doubling it.
        if (touchCount<2)
        {
            yDeltas[iteration % SMOOTHING] = posDelta.y;
            xDeltas [iteration % SMOOTHING] = posDelta.x;
        } else {
            yDeltas[iteration % SMOOTHING] = 0f;      // disables look during two-finger
            xDeltas [iteration % SMOOTHING] = 0f;
        }

        iteration++;
        if (!GameActorPlayer.instance.isKnockedDown())
        {
            xaggregate =0;
            foreach (float ea in xDeltas)
            {
                xaggregate += ea;
            }
            // For example, x deltas of 10, 10, 0 and 0 pixels average 5; with sensitivity 30 and a
            // 0.016 s frame the yaw grows by 2.4 degrees.
            xaggregate = xaggregate / SMOOTHING * sensitivity;
            xaggregate *= SimpleGUI.instance.timeDeltaReal;
            angleY += xaggregate;
        }

        // y-axis
        yaggregate = 0;
        // Unlike yaw, pitch from touch is applied even while the player is knocked down.
        foreach (float ea in yDeltas)
        {
            yaggregate += ea;
        }
        yaggregate = (yaggregate / SMOOTHING) * sensitivity;
        yaggregate *= SimpleGUI.instance.timeDeltaReal;
        if (MyGameMgr.optionInvertY)
        {
            angleUp += yaggregate * 0.7f;
        }
        else
        {
            angleUp -= yaggregate * 0.7f;
        }

        updateLook();

        return true;
    }

    protected void updateLook()
    {
        // Each input path ends here, so the clamp applies whatever changed the pitch. With Unity's
        // X rotation a negative pitch tilts the view upward, and that is forbidden while swimming.
        angleUp = Mathf.Clamp(angleUp, -45, 40);
        if (GameActorPlayer.instance.isSwimming && angleUp < 0)
        {
            angleUp = 0;
        }
        // Yaw goes to the player body and pitch to the camera-control transform's local rotation.
        qPlayerTarget = Quaternion.Euler(0, angleY, 0); // player turn only along Y
        qCamTarget = Quaternion.Euler(angleUp, 0, 0);   // cam only turn along X	
    }

    public void setLookAngleTarget(Vector3 pos)
    {
        setLookAngleTarget(pos, MyGameMgr.optionAutoAim);
    }

    /// <summary>
    /// With force false, nothing happens while riding or with auto-aim off. The one-argument
    /// overload passes the auto-aim option as force, so it aims only when auto-aim is on, and then
    /// even while riding.
    /// </summary>
    public void setLookAngleTarget(Vector3 pos, bool force)
    {
        if (!force)
        {
            if (GameActorPlayer.instance.isRiding) // vehicle
            {
                return;
            }
            if (!MyGameMgr.optionAutoAim)
            {
                return;
            }
        }
        Vector3 posLookAt = pos;
        // Levelling the target to camera height makes the yaw depend on horizontal direction only;
        // the next lines also keep only the Y Euler angle.
        posLookAt.y = tCamMain.position.y;
        Vector3 dirToLookAt = posLookAt - tCamMain.position;

        qPlayerTarget = Quaternion.LookRotation(posLookAt - tCamControl.position);
        qPlayerTarget = Quaternion.Euler(0, qPlayerTarget.eulerAngles.y, 0);
        angleY = qPlayerTarget.eulerAngles.y;

        qCamTarget = Quaternion.LookRotation(pos - tCamControl.position);
        // DeltaAngle maps Euler X from 0–360 into -180–180. For example, 350 becomes -10, so the
        // clamp in updateLook sees a small negative pitch rather than 350.
        angleUp = Mathf.DeltaAngle(0f, qCamTarget.eulerAngles.x);

        updateLook();
    }

    /// <summary>
    /// Re-centres on the player's heading with level pitch and sets the camera-control rotation at
    /// once instead of easing it. With autoMoveCamPos, it also snaps the main camera onto that
    /// transform.
    /// </summary>
    public void setInitialCameraPosition(bool autoMoveCamPos)
    {
        angleY = tPlayer.eulerAngles.y;
        lastTurnSpeed = 0;
        angleUp = 0f;
        qPlayerTarget = Quaternion.Euler(0, angleY, 0);
        qCamTarget = Quaternion.Euler(angleUp, 0, 0);
        tCamControl.localRotation = qCamTarget;
        if (autoMoveCamPos)
        {
            tCamMain.position = tCamControl.position;
            tCamMain.rotation = tCamControl.rotation;
        }
    }

    /// <summary>
    /// Offsets only the yaw; LateUpdate then eases the body toward the new heading.
    /// </summary>
    public void modifyLookAngle(float deltaY)
    {
        angleY += deltaY;
        qPlayerTarget = Quaternion.Euler(0, angleY, 0);
    }

    void LateUpdate()
    {
        // In the editor only, the scroll wheel switches between first-person and third-person
        // mode.
        if (Application.isEditor && isEnabled)
        {
            if (Input.GetAxis("Mouse ScrollWheel") < 0)
            { // back
                if (CameraMgr.instance.cameraModeId == CameraMgr.Mode.First)
                {
                    CameraMgr.instance.cameraModeId = CameraMgr.Mode.Third;
                }
            }
            else if (Input.GetAxis("Mouse ScrollWheel") > 0)
            { // forward
                if (CameraMgr.instance.cameraModeId == CameraMgr.Mode.Third)
                {
                    CameraMgr.instance.cameraModeId = CameraMgr.Mode.First;
                }
            }
        }

        // The step from one to several moving fingers zeroes yaggregate and cancels auto-move only
        // once; later multi-touch frames skip that block.
        if (touchCount > 1)
        {
            if (!isMultiTouch)
            {
                yaggregate = 0; // reset initial downswipe
                GameActorPlayer.instance.clearAutoMove();
            }
            isMultiTouch = true;
        }
        else
        {
            isMultiTouch = false;
        }
        // Zeroed here so that the next frame's processActiveContinued calls count afresh.
        touchCount = 0;

        if (isMultiTouch)
        {
            handleMultiTouch();
        }

        if (objLookAt == null && labelLookAt.isEnabled)
        {
            clearLook();
        }

        // Lock-on re-aims before the slerp, so the player follows a moving collider.
        if (lockOnTarget && lockCollider != null)
        {
            setLookAngleTarget(lockCollider.bounds.center);
        }
        // Slerp with t = 10 × deltaTime closes about 16% of the remaining angle per frame at 60
        // fps. Slerp clamps t at 1, so at very low frame rates the transform snaps.
        tPlayer.rotation = Quaternion.Slerp(tPlayer.rotation, qPlayerTarget, 10f * Time.deltaTime);
        tCamControl.localRotation = Quaternion.Slerp(tCamControl.localRotation, qCamTarget, 10f * Time.deltaTime);
        CameraMgr.instance.cameraMode.update(qCamTarget);
 
        if (tSky != null)
        {
		    // The sky camera copies the main camera's rotation so the sky turns with the view.
		    tSky.rotation = tCamMain.rotation;
        }

        if (isEnabled)
        {
            // actorTarget is cleared first, so it stays set only on frames whose sphere cast hits.
            GameActorPlayer.instance.actorTarget = null;
            // The 0.2-radius sphere cast reaches 100 units against NPC-model and friendly layers.
            // Otherwise a 10-unit ray is cast against lookLayers, and its hit counts only within
            // lookRange of the player.
            if (Physics.SphereCast(tCamMain.position, 0.2f, tCamMain.forward, out hitInfo, 100f, layerMaskNpcModel))
            {
                lookAtObject(hitInfo.collider.gameObject);
                GameActorPlayer.instance.actorTarget = actorLook;
            }
            else if (Physics.Raycast(tCamMain.position, tCamMain.forward, out hitInfo, 10f, layerMaskLook))
            {
                if (Vector3.Distance(hitInfo.point, GameActorPlayer.instance.myTransform.position) <= lookRange)
                {
                    lookAtObject(hitInfo.collider.gameObject);
                }
                else
                {
                    clearLook();
                }
            }
            else
            {
                clearLook();
            }
        }
        else
        { // disabled items
            clearLook();
        }
    }

    /// <summary>
    /// Takes the two lowest-index active fingers and compares how far each has moved from its start
    /// position.
    /// </summary>
    protected void handleMultiTouch()
    {
        activeFinger1 = -1;
        activeFinger2 = -1;
        for (int i = 0; i < InputHandler.MAX_TOUCHES; i++)
        {
            if (swipeTouchInfo[i].isActivated)
            {
                if (activeFinger1 < 0)
                {
                    activeFinger1 = i;
                }
                else if (activeFinger2 < 0)
                {
                    activeFinger2 = i;
                }
            }
        }
        if (activeFinger1 > -1 && activeFinger2 > -1)
        {
            scratchDiff1 = swipeTouchInfo[activeFinger1].posCurrent - swipeTouchInfo[activeFinger1].posActivateStart;
            scratchDiff2 = swipeTouchInfo[activeFinger2].posCurrent - swipeTouchInfo[activeFinger2].posActivateStart;
            // The dot product uses raw pixel vectors, so the 0.5 threshold separates roughly
            // aligned moves from roughly opposed ones.
            if (Vector2.Dot(scratchDiff1, scratchDiff2) > 0.5f)
            { // moving in the same direction
                // On a 1080-pixel-high screen, once the first finger has moved more than 21.6
                // pixels, both start points are rebased, so a parallel drag keeps being measured
                // from recent positions.
                if (scratchDiff1.magnitude > Screen.height * 0.02f)
                {
                    resetSwipeTouchPositions(); // reset cur to start
				}
            }
            else if (Vector2.Dot(scratchDiff1, scratchDiff2) < -0.5f)
            { // moving in opposite directions

                // Pinch and stretch are ignored while the player is riding.
                if (GameActorPlayer.instance.isRiding)
                    return;

                // The gesture is a pinch if the fingers are now closer together than when they
                // started; otherwise it is a stretch.
                scratchDistance1 = Vector2.Distance(swipeTouchInfo[activeFinger1].posActivateStart, swipeTouchInfo[activeFinger2].posActivateStart);
                scratchDistance2 = Vector2.Distance(swipeTouchInfo[activeFinger1].posCurrent, swipeTouchInfo[activeFinger2].posCurrent);
                if (scratchDistance1 > scratchDistance2)
                { // pinch
                    // When combined travel exceeds 5% of the screen height (54 pixels on 1080) and
                    // the mode is not already third person, every touch is deactivated; stretch
                    // does the same unless the mode is first person.
                    if (scratchDiff1.magnitude + scratchDiff2.magnitude > Screen.height * 0.05f &&
                        CameraMgr.instance.cameraModeId != CameraMgr.Mode.Third)
                    {
                        resetSwipeTouches();
                    }
                }
                else
                { // stretch
                    if (scratchDiff1.magnitude + scratchDiff2.magnitude > Screen.height * 0.05f &&
                        CameraMgr.instance.cameraModeId != CameraMgr.Mode.First)
                    {
                        resetSwipeTouches();
                    }
                }
            }
        }
    }

    public GameActor actorLook { get; set; }
    public HitZone hitZone { get; set; }

    /// <summary>
    /// Components are looked up and the label rebuilt only when the hit object changes, so hitting
    /// the same object every frame costs one comparison.
    /// </summary>
    protected void lookAtObject(GameObject obj)
    {
        if (obj == null)
            return;

        if (objLookAt == null || objLookAt != obj)
        {
            objLookAt = obj;

            lootContainer = objLookAt.GetComponent<LootContainer>();
            lootChest = objLookAt.GetComponent<LootChest>();
            lootWorld = objLookAt.GetComponent<LootWorld>();
            worldDoorway = objLookAt.GetComponent<WorldDoorway>();
            zoneConnection = objLookAt.GetComponent<ZoneConnection>();
            // The actor is read from the root, so a hit on a child collider resolves to the actor
            // on its top object.
            actorLook = objLookAt.transform.root.GetComponent<GameActor>();

            hitZone = objLookAt.GetComponent<HitZone> ();

            updateLookIcon();

            labelLookAt.setText(getLookLabelText());
            labelLookAt.setPositionGuiRelative(posLookLabel);
            labelLookAt.show(true);
        }
    }

    public void updateLookIcon()
    {
        GuiReticule.instance.setRotate(true);
    }

    /// <summary>
    /// The label and reticule are null-checked, so this can run from OnLevelWasLoaded whether or
    /// not either exists.
    /// </summary>
    public void clearLook()
    {
        objLookAt = null;
        lootContainer = null;
        lootChest = null;
        lootWorld = null;
        worldDoorway = null;
        zoneConnection = null;
        actorLook = null;
        if (labelLookAt != null && labelLookAt.isEnabled)
        {
            labelLookAt.setText(string.Empty);
            labelLookAt.hide(true);
        }
        if (GuiReticule.instance != null)
        {
            GuiReticule.instance.setTexture(GuiReticule.TEX_NORMAL);
            GuiReticule.instance.setRotate(false);
        }
    }

    /// <summary>
    /// Each later match overrides the earlier text: root name, zone-connection name, vehicle name
    /// with speed and ten times its fuel value, doorway name or else gate name, loot-world name. A
    /// key-lock description is then appended on a new line.
    /// </summary>
    protected string getLookLabelText()
    {
        if (objLookAt == null)
        {
            return string.Empty;
        }
        string s = objLookAt.transform.root.name;

        // zoneconnection
        ZoneConnection zc = objLookAt.GetComponent<ZoneConnection>();
        if (zc != null)
        {
            s = zc.name;
        }

        // vehicle speed
        Vehicle v = objLookAt.GetComponent<Vehicle>();
        if (v != null)
        {
            s = v.name + "\nSpeed: " + v.speed + "\nFuel Effeciency: " + (v.fuelEffeciency*10);
        }

        // doorway object name
        if (worldDoorway != null)
        {
            s = worldDoorway.name;
        } else {

			// gate object
				Gate g = objLookAt.GetComponent<Gate> ();
				if (g != null) {
					s = g.name;
				}

		}

        // world object name
        if (lootWorld != null)
        {
            s = lootWorld.name;
        }

        // objective description if any
        KeyLock kl = objLookAt.GetComponent<KeyLock>();
        if (kl != null)
        {
            s += "\n" + kl.getDesc();
        }

        return s;
    }

    /// <summary>
    /// Only the vertical band is tested; any horizontal position inside it is accepted.
    /// </summary>
    public override bool isInBounds(Vector2 pos, int fingerId)
    {
        if (pos.y < screenYMin)
        {
            return false;
        }
        if (pos.y > screenYMax)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Stores the last position and marks the finger inactive, so handleMultiTouch stops
    /// considering it.
    /// </summary>
    public override bool processDeactivated(Vector2 pos, int fingerId)
    {
        swipeTouchInfo[fingerId].posCurrent = pos;
        swipeTouchInfo[fingerId].isActivated = false;

        return true;
    }

    public override bool processReleased(Vector2 pos, int fingerId)
    {
        swipeTouchInfo[fingerId].posCurrent = pos;
        swipeTouchInfo[fingerId].isActivated = false;

        return false; // don't get focus on release
    }

    /// <summary>
    /// Casts up to 50 units from the tap point through the main camera, using the tap mask.
    /// Activatable, world-physics and NPC-model objects are hit only if their layers are in
    /// lookLayers.
    /// </summary>
    public override bool processSingleTap(Vector2 pos, int fingerId )
    {
        ray = tCamMain.GetComponent<Camera>().ScreenPointToRay(new Vector3(pos.x, pos.y, tCamMain.GetComponent<Camera>().nearClipPlane));
        if (Physics.Raycast(ray, out hitInfo, 50f, layerMaskTap)) {
            print("touched object: " + hitInfo.collider.gameObject.name);
            if (hitInfo.collider.gameObject.layer == MyGameMgr.LAYER_FRIENDLY ||
                hitInfo.collider.gameObject.layer == MyGameMgr.LAYER_ACTIVATABLE ||
                hitInfo.collider.gameObject.layer == MyGameMgr.LAYER_WORLD_PHYSICS ) {
                // Friendly, activatable and world-physics objects receive MSG_ACTIVATE only when
                // the hit point is within activateRange of the player.
                if (Vector3.Distance(hitInfo.point, GameActorPlayer.instance.myTransform.position) < activateRange) {
                    hitInfo.collider.gameObject.SendMessage(MSG_ACTIVATE, SendMessageOptions.DontRequireReceiver);
                }
            }
            else if (hitInfo.collider.gameObject.layer == MyGameMgr.LAYER_ENEMY ||
                hitInfo.collider.gameObject.layer == MyGameMgr.LAYER_NPC_MODEL) {
                // Enemy and NPC-model hits turn the view toward the collider centre, subject to
                // the auto-aim rules of setLookAngleTarget.
                setLookAngleTarget(hitInfo.collider.bounds.center);
            }
        }

        return false;
    }

    /// <summary>
    /// Each double tap toggles auto-move: it cancels a running one or starts one in the Vector2.up
    /// direction.
    /// </summary>
    public override bool processDoubleTap(Vector2 pos, int fingerId)
    {
        if (GameActorPlayer.instance.autoMove)
        {
            GameActorPlayer.instance.clearAutoMove();
        }
        else
        {
            GameActorPlayer.instance.processAutoMove(Vector2.up);
        }

        return true;
    }
}
