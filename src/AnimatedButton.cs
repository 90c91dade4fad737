/*
 * A touch stick button. While pressed, its knob follows the finger inside a circle around the rest
 * centre, exposing a unit direction vDir and a power from 0 to 1, and it slides back when
 * released. Touch events pass through the SimplePushButton base, then calcState, then go to an
 * AnimatedButtonHandler found on objHandler or on this GameObject. With enableGrab, the pressing
 * finger stays captured even outside the rectangle until release; without it, sliding off the
 * button ends the press. processController turns up to two controller inputs into activated and
 * released states.
 */
using UnityEngine;

[AddComponentMenu("SimpleGUI/AnimatedButton")]
public class AnimatedButton : SimplePushButton
{
	public float minRadius = 0.1f;//percentage of max radius
    public float maxRadius = 1.0f;//percentage of half of min(width,height)
    public bool enableGrab = true;
    public bool animateMovement = true;
    public InputHandler.ControllerInput  controlBtnPress2 = InputHandler.ControllerInput.LAST;
    
    public Vector2 vDir = Vector2.zero;
    public float power = 0.0f;
    
    protected AnimatedButtonHandler btnHandler = null;
    protected Vector2 centerPos;
    protected float span=0;
    protected float minSpan = 0;
    protected float maxSpan=0;
    protected float totalSpan = 0;
    protected bool isGrabbed = false;
    protected int fingerId = 0;
    protected Vector2 vDiff = Vector2.zero;
    protected float vDiffMag = 0.0f;
    protected ButtonState tmpState;

    void Awake()
    {
    }
    public override void init()
    {
        // Repeated calls do nothing after the first.
        if (initialized)
            return;
        base.init();

        fingerId = -1;
        calcScreenRect();
        centerPos = r.getCenter();

        // Radii scale half the button width. For a 200-pixel-wide button, span is 100, and
        // maxRadius 1.0 gives maxSpan 100.
        span = r.getSize().x * 0.5f;
        minSpan = minRadius * span;
        maxSpan = maxRadius * span;
        
        if (objHandler != null)
        {
            // objHandler takes precedence. The handler is looked up on this GameObject only when
            // objHandler is unset.
            btnHandler = (AnimatedButtonHandler)objHandler.GetComponent(typeof(AnimatedButtonHandler));
        }
        else
        {
            btnHandler = (AnimatedButtonHandler)gameObject.GetComponent(typeof(AnimatedButtonHandler));
        }
        
        if (btnHandler == null)
        {
            // Only a warning is printed. btnHandler stays null.
            print("Warning: Button handler is null for AnimatedButtonHandler: " + gameObject.name);
        }
        
        // Snaps the knob to its rest position without animating.
        reset(false);
    }
    public void setNewGuiPos(Vector2 p)
    {
        relPos = p;
        
        reset(false);
        calcScreenRect();
        
        centerPos = r.getCenter();
    }
    public override bool processActivated(Vector2 pos, int fingerId)
    {
        // Halts any coroutine on this component, so nothing moves the knob while the finger drives
        // it.
        StopAllCoroutines();
        
        base.processActivated(pos, fingerId);
        
        if (enableGrab)
        {
            // Remembering the finger lets isInBounds keep accepting it outside the rectangle.
            isGrabbed = true;
            this.fingerId = fingerId;
        }
        
        calcState(pos);
        
        btnHandler.processButtonActivated(this, pos, fingerId);
        
        return true;
    }
    public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId)
    {
        base.processActiveContinued(pos, posDelta, fingerId);
        calcState(pos);
        btnHandler.processButtonActiveContinued(this, pos, posDelta, fingerId);
        return true;
    }
    public override bool processDeactivated(Vector2 pos, int fingerId)
    {
        // Without grab, a finger leaving the button ends the press here. With grab, this event is
        // ignored and only processReleased ends it.
        if(!enableGrab)
        {
            reset(true);
            base.processDeactivated(pos, fingerId);
            btnHandler.processButtonDeactivated(this, pos, fingerId);
        }
        return true;
    }
    public override bool processReleased(Vector2 pos, int fingerId)
    {
        if(enableGrab)
        {
            reset(true);
            base.processReleased(pos, fingerId);
            btnHandler.processButtonReleased(this, pos, fingerId);
        }
        return true;
    }
    void reset(bool animateToCenter)
    {
        power = 0f;
        isGrabbed = false;
        vDir = Vector2.zero;
        if (animateToCenter)
        {
            animateToPositionGuiRelative(relPos, 0.0f, 0.3f);
        }
        else
        {
            setPositionGuiRelative(relPos);
        }
    }
    /// <summary>
    /// Example: centre (100,100), finger (250,100) and maxSpan 100 give vDir (150,0) and power 1.5,
    /// which is clamped to 1. The knob is placed at (200,100) and vDir becomes (1,0).
    /// </summary>
    void calcState(Vector2 pos)
    {
        vDir = (pos - centerPos);
        power = vDir.magnitude / maxSpan;
        if (power > 1f)
            power = 1f;
        if (power < 0.0f)
        {
            reset(true);
        }
        else
        {
            vDir = vDir.normalized;
            setPositionScreenAbsolute(centerPos + vDir * (power * maxSpan));
        }
    }
    public override bool isInBounds(Vector2 pos, int fingerId)
    {
        // A captured finger counts as inside wherever it is. Any other finger must be inside the
        // rectangle.
        if(isGrabbed && fingerId==this.fingerId)
            return true;
        if (r.Contains(pos))
            return true;
        return false;
    }
    public void forceReset()
    {
        reset(false);
    }

    public override void processController()
    {
        if(controlBtnPress != InputHandler.ControllerInput.LAST)
        {
            // tmpState persists between calls. Either mapped input being held makes it ACTIVATED;
            // once neither is held, ACTIVATED turns into RELEASED. Handlers are notified only when
            // btnState changes. controlBtnPress2 is read only when controlBtnPress is set.
            if(InputHandler.instance.mapControllerInput[controlBtnPress].getAxisDiscrete() > 0)
            {
                tmpState = ButtonState.BTN_ACTIVATED;
            }
            else if(controlBtnPress2 != InputHandler.ControllerInput.LAST && InputHandler.instance.mapControllerInput[controlBtnPress2].getAxisDiscrete() > 0)
            {
                tmpState = ButtonState.BTN_ACTIVATED;
            }
            else if(tmpState == ButtonState.BTN_ACTIVATED)
            {
                tmpState = ButtonState.BTN_RELEASED;
            }

            if(btnState != tmpState)
            {
                btnState = tmpState;
                if(btnHandlers!=null)
                {
                    foreach(SimpleEventHandler handler in btnHandlers)
                    {
                        handler.onEvent(this);
                    }
                }
            }
        }
    }
}
