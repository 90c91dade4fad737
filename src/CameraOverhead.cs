using UnityEngine;

/// <summary>
/// Touch-driven map camera that pans with one finger and zooms with a two-finger pinch, acting as a
/// SimpleGUI element that receives touch callbacks. The callbacks record each finger's start,
/// current and delta positions in swipeTouchInfo. LateUpdate counts how many fingers moved this
/// frame, picks single- or multi-touch handling, adds the resulting moveOffset to tFollow, clamps
/// it to camBounds, and slerps tCam toward it. init must run before any touch arrives, since it
/// fills swipeTouchInfo and sets the vertical screen band that isInBounds checks.
/// </summary>
public class CameraOverhead : SimpleGUIElement
{
    /// <summary>
    /// Fractions of the screen height that bound where new touches are accepted; init turns them
    /// into pixels, so 0.2 on a 1000-pixel screen gives 200.
    /// </summary>
    public float minRelY = 0f;
    public float maxRelY = 1f;
    public float moveSpeed = 50f;
    public float dampFactor = 6f;
    public Transform tFollow;
    public Transform tCam;
    public Bounds camBounds = new Bounds(Vector3.zero, new Vector3(100f, 10f, 100f));

    public SimpleGUIElement elemHandleTap;

    protected float screenYMin;
    protected float screenYMax;

    /// <summary>
    /// Incremented by each processActiveContinued call and zeroed in LateUpdate, so a value above 1
    /// means two or more fingers moved this frame.
    /// </summary>
    protected int touchCount = 0;
    protected bool pauseSwipe = false;

    protected int fingerId = -1;
    /// <summary>
    /// Camera position minus the world point under the finger at grab time; adding it back while
    /// dragging keeps that world point under the finger.
    /// </summary>
    protected Vector3 grabPosOffset;

    protected Vector2 scratchDiff1;
    protected Vector2 scratchDiff2;
    protected float scratchDistance1;
    protected float scratchDistance2;

    /// <summary>
    /// Indexed directly by finger id, so ids must stay below InputHandler.MAX_TOUCHES.
    /// </summary>
    protected SwipeTouchInfo[] swipeTouchInfo = new SwipeTouchInfo[InputHandler.MAX_TOUCHES];

    public override void init()
    {
        screenYMin = minRelY * Screen.height;
        screenYMax = maxRelY * Screen.height;
        SimpleGUI.instance.addElement(this, true);

        for (int i = 0; i < InputHandler.MAX_TOUCHES; i++)
        {
            swipeTouchInfo[i] = new SwipeTouchInfo();
        }
    }

    public void setPosition2(Vector3 pos)
    {
        tFollow.position = pos;
        tCam.position = tFollow.position;
    }

    public void resetSwipeTouches()
    {
        for (int i = 0; i < InputHandler.MAX_TOUCHES; i++)
        {
            swipeTouchInfo[i].isActivated = false;
        }
    }

    public void resetSwipeTouchPositions()
    {
        for (int i = 0; i < InputHandler.MAX_TOUCHES; i++)
        {
            // Rebases every touch's start to its current position, so later displacements are
            // measured from here.
            swipeTouchInfo[i].posActivateStart = swipeTouchInfo[i].posCurrent;
        }
    }

    protected Vector3 getPosWorldTouch(Vector2 pos)
    {
        // Projects onto the camera's near plane, then flattens y to the camera's height so the
        // result only moves across the horizontal plane.
        Vector3 loc = tCam.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(pos.x, pos.y, tCam.GetComponent<Camera>().near));
        loc.y = tCam.position.y;
        return loc;
    }

    public override bool processActivated(Vector2 pos, int fingerId)
    {
        swipeTouchInfo[fingerId].posActivateStart = pos;
        swipeTouchInfo[fingerId].isActivated = true;
        this.fingerId = fingerId;
        grabPosOffset = tCam.position - getPosWorldTouch(pos);
        return true;
    }

    public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId)
    {
        touchCount++;
        swipeTouchInfo[fingerId].posCurrent = pos;
        swipeTouchInfo[fingerId].posDelta = posDelta;

        // Drags tCam directly with a factor of 10 times the real frame time; LateUpdate also
        // slerps tCam toward tFollow in the same frame.
        tCam.position = Vector3.Lerp(tCam.position, getPosWorldTouch(pos) + grabPosOffset, SimpleGUI.instance.timeDeltaReal * 10f);
        return true;
    }

    public override bool processDeactivated(Vector2 pos, int fingerId)
    {
        swipeTouchInfo[fingerId].posCurrent = pos;
        swipeTouchInfo[fingerId].isActivated = false;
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

    protected Vector3 moveOffset;
    private void LateUpdate()
    {
        if(!isEnabled)
        {
            return;
        }

        if (touchCount > 1)
        {
            pauseSwipe = true;
        }
        else
        {
            pauseSwipe = false;
        }
        // Reset after reading so the count reflects only the current frame's callbacks.
        touchCount = 0;
        if (pauseSwipe)
        {
            handleMultiTouch();
        }
        else
        {
            handleSingleTouch();
        }

        // moveOffset is built by the handlers and cleared right after use, so it never carries
        // into the next frame.
        tFollow.position += moveOffset;
        // limit cam movement to location3d boundaries
        if (!camBounds.Contains(tFollow.position))
        {
            // Each axis is clamped on its own, and only when the point lies outside the box.
            tFollow.position = new Vector3(Mathf.Clamp(tFollow.position.x, camBounds.min.x, camBounds.max.x), Mathf.Clamp(tFollow.position.y, camBounds.min.y, camBounds.max.y), Mathf.Clamp(tFollow.position.z, camBounds.min.z, camBounds.max.z));

        }
        moveOffset = Vector3.zero;

        // tCam trails tFollow with a speed of dampFactor per second of real time.
        tCam.position = Vector3.Lerp(tCam.position, tFollow.position, SimpleGUI.instance.timeDeltaReal * dampFactor);
    }

    ////////////////////////////////////////////////////////////////////////////
    protected void handleSingleTouch()
    {
        // The first activated finger in index order drives the pan; all others are ignored.
        activeFinger1 = -1;
        for (int i = 0; i < InputHandler.MAX_TOUCHES; i++)
        {
            if (swipeTouchInfo[i].isActivated && activeFinger1 < 0)
            {
                activeFinger1 = i;
            }
        }
        moveOffset = Vector3.zero;
        float dx = 0;
        if (activeFinger1 > -1)
        {
            float speed = 1f;
            Vector2 posDelta = swipeTouchInfo[activeFinger1].posDelta;
            if (Mathf.Abs(posDelta.x) > 0f)
            {
                // A delta x of 4 pixels with moveSpeed 50 and a real frame time of 0.02 gives a dx
                // of 4, moving the target 4 units opposite the camera's right.
                dx = posDelta.x * moveSpeed * SimpleGUI.instance.timeDeltaReal * speed;
                moveOffset += tCam.right * -dx;
            }
            if (Mathf.Abs(posDelta.y) > 0f)
            {
                dx = posDelta.y * moveSpeed * SimpleGUI.instance.timeDeltaReal * speed;
                // Forward is flattened and renormalized so vertical swipes pan across the ground
                // without changing height.
                Vector3 v = tCam.forward;
                v.y = 0f;
                v.Normalize();
                moveOffset += v * -dx;
            }
        }
    }

    protected int activeFinger1;
    protected int activeFinger2;
    ////////////////////////////////////////////////////////////////////////////
    protected void handleMultiTouch()
    {
        // The first two activated fingers in index order form the pinch pair.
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

            // Displacements since each touch started are converted by
            // GameUtil.getPosDeltaScreenPercent before the dot products.
            scratchDiff1 = GameUtil.getPosDeltaScreenPercent(scratchDiff1);
            scratchDiff2 = GameUtil.getPosDeltaScreenPercent(scratchDiff2);

            // movement vectors are running opposite at all times
            if (Vector2.Dot(scratchDiff1, scratchDiff2) > 0.5f)
            {
            }
            else
            {
                // A dot product below -0.5 means the two fingers moved in roughly opposite
                // directions, which is handled as a pinch.
                if (Vector2.Dot(scratchDiff1, scratchDiff2) < -0.5f)
                {
                    scratchDistance1 =  Vector2.Distance(swipeTouchInfo[activeFinger1].posActivateStart, swipeTouchInfo[activeFinger2].posActivateStart);
                    scratchDistance2 =  Vector2.Distance(swipeTouchInfo[activeFinger1].posCurrent, swipeTouchInfo[activeFinger2].posCurrent);
                    // A start distance larger than the current one means the fingers moved
                    // together, which pushes tFollow back along the camera's forward while it is
                    // below the upper bound. Spreading the fingers moves it forward while it is
                    // above the lower bound.
                    if (scratchDistance1 > scratchDistance2)
                    {
                        if (tFollow.position.y < camBounds.max.y)
                        {
                            // The step is 10 times the summed displacement magnitudes, times
                            // moveSpeed, times the real frame time.
                            moveOffset += tCam.forward * 10f * (scratchDiff1.magnitude + scratchDiff2.magnitude) * -moveSpeed * SimpleGUI.instance.timeDeltaReal;
                            // Rebases every touch's start to its current position, so the next
                            // step measures only the movement since this one.
                            resetSwipeTouchPositions();
                        }
                    }
                    else
                    {
                        if(tFollow.position.y > camBounds.min.y)
                        {
                            moveOffset += tCam.forward * 10f * (scratchDiff1.magnitude + scratchDiff2.magnitude) * moveSpeed * SimpleGUI.instance.timeDeltaReal;
                            resetSwipeTouchPositions();
                        }
                    }
                }
            }
        }
    }

    public override bool processSingleTap(Vector2 pos, int fingerId)
    {
        // Taps are passed on to the world map for selection.
        GuiMapWorld3D.instance.onSelect(pos, fingerId);
        return true;
    }

    public override bool isInBounds(Vector2 pos, int fingerId)
    {
        // The finger that is currently grabbing stays in bounds even outside the band, so a drag
        // is not lost when it leaves the strip.
        if (this.fingerId == fingerId)
        {
            return true;
        }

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
}
