/*
 * Forwards three inputs to every SimpleEventHandler gathered at init: a press inside a vertical
 * band of the screen, a mapped controller button, or a matching special touch button. init
 * collects handlers from objHandler first and then from its own GameObject, so they are notified
 * in that order, and it registers the element with SimpleGUI.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("SimpleGUI/TapCapture")]
public class TapCapture : SimpleGUIElement
{
    /// <summary>
    /// Fractions of screen height; the defaults cover the whole screen.
    /// </summary>
    public float minRelY = 0f;
    public float maxRelY = 1f;

    protected float screenYMin;
    protected float screenYMax;

    private List<SimpleEventHandler> btnHandlers = new List<SimpleEventHandler>();
    public GameObject objHandler;   // a custom handler external to this present game object

    public InputHandler.ControllerInput controlBtnPress;
    public InputHandler.TouchButtonSpecial touchButtonSpecial;

    /// <summary>
    /// The initialized guard stops repeated calls from adding the handlers again and registering
    /// the element twice.
    /// </summary>
    public override void init()
    {
        if (initialized)
        {
            return;
        }
        initialized = true;

        if (objHandler != null)
        {
            SimpleEventHandler[] htmp = objHandler.GetComponents<SimpleEventHandler>();
            foreach (SimpleEventHandler ea in htmp)
            {
                btnHandlers.Add(ea);
            }
        }
        {
            SimpleEventHandler[] htmp = gameObject.GetComponents<SimpleEventHandler>();
            foreach (SimpleEventHandler ea in htmp)
            {
                btnHandlers.Add(ea);
            }
        }
        
        if (btnHandlers == null)
        {
            print("Warning: Button handler is null for TapCapture: " + gameObject.name);
        }
        // The pixel limits are fixed from the screen height at init time.
        screenYMin = minRelY * Screen.height;
        screenYMax = maxRelY * Screen.height;
        SimpleGUI.instance.addElement(this, true);
    }

    /// <summary>
    /// Every activation notifies all collected handlers and reports the press as handled.
    /// </summary>
    public override bool processActivated(Vector2 pos, int fingerId)
    {
        print ("activate tapCaputre");
        if (btnHandlers != null)
        {
            foreach (SimpleEventHandler ea in btnHandlers)
            {
                print("handler: " + ea.gameObject.name);
                ea.onEvent(this);
            }
        }
        return true;
    }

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

    public override void processController()
    {
        if (controlBtnPress != InputHandler.ControllerInput.None)
        {
            // The press is consumed, so one button press fires the handlers once.
            if (InputHandler.instance.mapControllerInput[controlBtnPress].getButtonDownConsume())
            {
                foreach (SimpleEventHandler eh in btnHandlers)
                {
                    eh.onEvent(this);
                }
            }
        }
    }

    /// <summary>
    /// Returns true only when btn matches the configured special button; any other button is left
    /// unhandled.
    /// </summary>
    public override bool processTouchButtonSpecial(InputHandler.TouchButtonSpecial btn)
    {
        if (touchButtonSpecial == btn)
        {
            foreach (SimpleEventHandler eh in btnHandlers)
            {
                eh.onEvent(this);
            }
            return true;
        }
        return false;
    }
}
