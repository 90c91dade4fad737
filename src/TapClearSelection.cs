/*
 * Clears the selection of containerClearSelection when a press lands in a vertical band of the
 * screen, then notifies the SimpleEventHandlers gathered at init from objHandler and its own
 * GameObject. Presses are refused while the confirmation dialog is open.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("SimpleGUI/TapClearSelection")]
public class TapClearSelection : SimpleGUIElement
{
    public float minRelY = 0f;
    public float maxRelY = 1f;

    protected float screenYMin;
    protected float screenYMax;

    private List<SimpleEventHandler> btnHandlers = new List<SimpleEventHandler>();
    public GameObject objHandler;   // a custom handler external to this present game object

    public SimpleGUIContainer containerClearSelection;

    /// <summary>
    /// The initialized guard stops repeated calls from collecting the handlers again or registering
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
        screenYMin = minRelY * Screen.height;
        screenYMax = maxRelY * Screen.height;
        SimpleGUI.instance.addElement(this, true);
    }

    public override bool processActivated(Vector2 pos, int fingerId)
    {
        // While the dialog is open, the press returns false and neither the selection nor the
        // handlers are touched.
        if (GuiConfirmDialog.instance.isDialogEnabled())
        {
            return false;
        }
        if (containerClearSelection != null)
        {
            // Passes -1 to setSelection before any handler runs, so handlers see the cleared
            // state.
            containerClearSelection.setSelection(-1);
        }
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

    /// <summary>
    /// Only the vertical pixel band computed in init is tested.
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
}
