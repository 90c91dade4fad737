/*
 * Drags a 3D object (tObj) across a horizontal plane by touch or controller. Screen points are
 * raycast against tObj's own collider to get world anchors. grabPosOffset keeps the grabbed point
 * under the finger, and destPos, clamped to dragBounds, is the target that LateUpdate eases tObj
 * toward each frame. Taps and the controller button select the point at the screen centre through
 * GuiMapWorld3D. init must run before any touch, because it creates the swipeTouchInfo entries and
 * sets myCam.
 */
using UnityEngine;

public class BtnDrag3DObject : SimpleGUIElement
{
    /// <summary>
    /// Fractions of screen height marking the band where isInBounds accepts touches. On a
    /// 1080-pixel screen, 0.2 becomes 216 pixels.
    /// </summary>
    public float minRelY;
    public float maxRelY = 1.0f;
    protected float screenYMin;
    protected float screenYMax;
    
    public Transform tObj;
    public Transform tCam;
    public float moveSpeed = 50.0f;
    public float dampFactor = 6.0f;
    public Bounds dragBounds = new Bounds(Vector3.zero, new Vector3(100,10,100));
    /// <summary>
    /// Indexed directly by fingerId, so finger ids must be below MAX_TOUCHES.
    /// </summary>
    protected SwipeTouchInfo[] swipeTouchInfo = new SwipeTouchInfo[InputHandler.MAX_TOUCHES];
    protected int touchCount=0;
    protected bool pauseSwipe = false;
    protected int fingerId = 0;
    protected Vector3 grabPosOffset = Vector3.zero;
    protected Vector3 destPos = Vector3.zero;
    public InputHandler.ControllerInput controlBtn = InputHandler.ControllerInput.LAST;
    protected bool controllerGrabbed = false;
    protected Vector2 vDeltaController = Vector2.zero;
    protected Vector2 offsetPosTmp = Vector2.zero;
    protected Vector3 moveOffset;
    
    protected int activeFinger1;
    protected int activeFinger2;
    
    protected Vector2 scratchDiff1 = Vector2.zero;
    protected Vector2 scratchDiff2 = Vector2.zero;
    protected float scratchDistance1=0;
    protected float scratchDistance2=0;
    public override void init()
    {
        // The band is computed once, from the screen height at init.
        screenYMin = minRelY * Screen.height;
        screenYMax = maxRelY * Screen.height;
        SimpleGUI.instance.addElement(this, true);
        for (int b = 0; b < InputHandler.MAX_TOUCHES; b++)
        {
            swipeTouchInfo[b] = new SwipeTouchInfo();
        }
        myCam = tCam.GetComponent<Camera>();
        destPos = tObj.position;
    }
    public void setPosition(Vector3 pos)
    {
    }
    public void resetSwipeTouches()
    {
        for (int i = 0; i < InputHandler.MAX_TOUCHES; i++)
            swipeTouchInfo[i].isActivated = false;//init as false
    }
    public void resetSwipeTouchPositions()
    {
        for (int i = 0; i < InputHandler.MAX_TOUCHES; i++)
            swipeTouchInfo[i].posActivateStart = swipeTouchInfo[i].posCurrent;
    }

    protected Vector3 getWorldPointAnchor(Vector2 posScreen)
    {
        RaycastHit hit;
        // Only tObj's collider is tested, within 50 units.
        if(tObj.GetComponent<Collider>().Raycast(myCam.ScreenPointToRay(new Vector3(posScreen.x,posScreen.y,myCam.near)), out hit, 50.0f))
        {
            Vector3 vec = hit.point;
            // Forcing the hit height to the object's height keeps dragging on a horizontal plane.
            vec.y = tObj.position.y;
            return vec;
        }
        // A miss returns the object's current position as the anchor.
        return tObj.position;
    }
    protected Vector3 clampDragBounds(Vector3 pos)
    {
        if(!dragBounds.Contains(pos))
        {
            // Each axis is clamped separately. With the default bounds (centred at the origin,
            // size 100,10,100), the point (70,0,10) becomes (50,0,10).
            Vector3 clamped = new Vector3(Mathf.Clamp(pos.x, dragBounds.min.x, dragBounds.max.x), Mathf.Clamp(pos.y, dragBounds.min.y, dragBounds.max.y),Mathf.Clamp(pos.z, dragBounds.min.z, dragBounds.max.z));
            return clamped;
        }
        return pos;
    }
    public override bool processActivated(Vector2 pos, int fingerId)
    {
        MyGameMgr.getInstance().configPostGuiCamWorldMap();
        swipeTouchInfo[fingerId].posActivateStart = pos;
        swipeTouchInfo[fingerId].isActivated = true;
        this.fingerId = fingerId;
        // Example: the finger hits (10,0,5) and the object is at (8,0,5), so the offset is
        // (2,0,0). A later hit at (15,0,5) gives destPos (13,0,5), keeping the grabbed point under
        // the finger.
        grabPosOffset = getWorldPointAnchor(pos) - tObj.position;//convert pos into 3d space and then calculate the grab offset
        destPos = clampDragBounds(getWorldPointAnchor(pos) - grabPosOffset);
        // The tutorial hint repeats on every grab until the world map achievement verifies, and
        // its text depends on whether a controller is present.
        if(!GameActorPlayer.instance.achievementMgr.verifyAchievement(GuiMapWorld3D.TUTORIAL_WORLD_MAP))
        {
            if(InputHandler.hasController)
            {
                MyGameMgr.getInstance().showMessage("Hilight a location and activate it to teleport.", 3.0f);
            }
            else
            {
                MyGameMgr.getInstance().showMessage("Choose a location to teleport.", 3.0f);
            }
        }
        return true;
    }
    public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId)
    {
        // Counts continued events between LateUpdate calls. More than one means several fingers
        // moved this frame.
        touchCount++;
        swipeTouchInfo[fingerId].posCurrent = pos;
        swipeTouchInfo[fingerId].posDelta = posDelta;
        destPos = clampDragBounds(getWorldPointAnchor(pos) - grabPosOffset);
        return true;
    }
    public override bool processDeactivated(Vector2 pos, int fingerId)
    {
        swipeTouchInfo[fingerId].posCurrent = pos;
        swipeTouchInfo[fingerId].isActivated = false;
        // Clearing the captured finger makes isInBounds fall back to the band test.
        this.fingerId = -1;
        
        return true;
    }
    public override bool processReleased(Vector2 pos, int fingerId)
    {
        swipeTouchInfo[fingerId].posCurrent = pos;
        swipeTouchInfo[fingerId].isActivated = false;
        this.fingerId = -1;
        return true;
    }
    public override void processController()
    {
        vDeltaController.x = InputHandler.instance.mapControllerInput[InputHandler.ControllerInput.LStickX].getAxisDiscrete();
        vDeltaController.y = InputHandler.instance.mapControllerInput[InputHandler.ControllerInput.LStickY].getAxisDiscrete();
        // Controller input acts as a virtual finger at the screen centre, and hover is updated
        // there on every call.
        Vector2 anchorPos = new Vector2(Screen.width*0.5f, Screen.height*0.5f);
        GuiMapWorld3D.instance.onHover(anchorPos);
        if(vDeltaController!=Vector2.zero)
        {
            // The first call with the stick deflected only marks the grab. Movement starts on the
            // next call.
            if(!controllerGrabbed)
            {
                controllerGrabbed = true;
            }
            else
            {
                grabPosOffset = getWorldPointAnchor(anchorPos) - tObj.position;//convert pos into 3d space and then calculate the grab offset
                offsetPosTmp = anchorPos;
                // The virtual finger moves against the stick. For example, stick x 1, delta time
                // 0.016 and width 1920 put it about 61 pixels left of centre. destPos then equals
                // the object position plus the world distance between the two anchors.
                offsetPosTmp -= 2.0f*vDeltaController*SimpleGUI.instance.timeDeltaReal*Screen.width;
                destPos = clampDragBounds(getWorldPointAnchor(offsetPosTmp) - grabPosOffset);
            }
        }
        else
        {
            controllerGrabbed = false;
        }
        if(controlBtn!=InputHandler.ControllerInput.LAST)
        {
            // The press is consumed, so one push selects only once.
            if(InputHandler.instance.mapControllerInput[controlBtn].getButtonDownConsume())
            {
                GuiMapWorld3D.instance.onSelect(new Vector2(Screen.width*0.5f, Screen.height*0.5f), fingerId);
            }
        }
    }
	// Update is called once per frame
    void LateUpdate()
    {
        if (!isEnabled)
            return;
        // Two or more moving fingers switch to multi-touch handling for this frame.
        if (touchCount > 1)
            pauseSwipe = true;
        else
            pauseSwipe = false;
        touchCount = 0;

        if(pauseSwipe)
        {
            handleMultiTouch();
        }
        else
        {
            handleSingleTouch();
        }

        // Eases toward destPos by a fixed factor of 6. At a delta of 0.016, each frame covers
        // about 9.6% of the remaining distance.
        tObj.position = Vector3.Lerp(tObj.position, destPos, SimpleGUI.instance.timeDeltaReal * 6.0f);
        
        moveOffset = Vector3.zero;

    }
    public void setDestPos(Vector3 pos)
    {
        destPos = pos;
        // Setting both values places the object at once, with no easing.
        tObj.position = pos;
    }
    protected void handleSingleTouch()
    {
        activeFinger1 = -1;
        // The lowest active finger index wins.
        for (int i = 0; i < InputHandler.MAX_TOUCHES; i++)
        {
            if (swipeTouchInfo[i].isActivated && activeFinger1<0)
            {
                activeFinger1 = i;
            }
        }
        moveOffset = Vector3.zero;
        float moveDist=0;
        if (activeFinger1 > -1)
        {
            float distScale = 1.0f;
            Vector2 d = swipeTouchInfo[activeFinger1].posDelta;
            if (Mathf.Abs(d.x) > 0)
            {
                moveDist = d.x * moveSpeed * SimpleGUI.instance.timeDeltaReal * distScale;
                moveOffset += tCam.right * -moveDist;
            }
            if (Mathf.Abs(d.y) > 0)
            {
                moveDist = d.y * moveSpeed * SimpleGUI.instance.timeDeltaReal * distScale;
                Vector3 forwardDir = tCam.forward;
                forwardDir.y = 0;
                forwardDir.Normalize();

                moveOffset += forwardDir * -moveDist;
            }
        }
    }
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
            scratchDiff1 = GameUtil.getPosDeltaScreenPercent(scratchDiff1);
            scratchDiff2 = GameUtil.getPosDeltaScreenPercent(scratchDiff2);
            // Drags measured as screen fractions with a dot product below -0.5 mean the fingers
            // are moving apart or together, so the start and current finger spacings are recorded.
            if(Vector2.Dot(scratchDiff1,scratchDiff2)<-0.5f)
            {
                //scale (pinch/stretch)
                scratchDistance1 = Vector2.Distance(swipeTouchInfo[activeFinger1].posActivateStart, swipeTouchInfo[activeFinger2].posActivateStart);
                scratchDistance2 = Vector2.Distance(swipeTouchInfo[activeFinger1].posCurrent, swipeTouchInfo[activeFinger2].posCurrent);
            }
        }
    }

    /// <summary>
    /// Raised when a tap has been identified
    /// return true if event is handled.
    /// </summary>
    /// <param name="pos"></param>
    /// <returns>
    /// A <see cref="System.Boolean"/>
    /// </returns>
    public override bool processSingleTap(Vector2 pos, int fingerId)
    {
        GuiMapWorld3D.instance.onSelect(pos, fingerId);
        return true;
    }

    public override bool isInBounds(Vector2 pos, int fingerId)// to determine if this gui element is hiding the touch event at pos.
    {
        // The finger that grabbed the object is accepted anywhere. Other touches count only inside
        // the vertical band.
        if (this.fingerId == fingerId)
            return true;
        if (pos.y < screenYMin)
        {
            return false;
        }
        
        if (pos.y > screenYMax)
            return false;
        
        
        return true;
    }
}
