using UnityEngine;
using System;
using System.Collections.Generic;


[AddComponentMenu("SimpleGUI/SimplePushGrabButton")]
public class SimplePushGrabButton : SimpleButton {
    public bool sendActivateEvent = false;
    public GameObject objHandler = null;
    protected bool isGrabbed = false;
    protected int fingerId = -1;

    protected List<SimpleEventHandler> btnHandlers = new List<SimpleEventHandler>();


    #region unity_overrides
    //--------------------------------------
    // Unity Overrides
    //--------------------------------------
    public override void init() {
        if (initialized)
            return;

        base.init();
        fingerId = -1;
        isGrabbed = false;
        createQuad();

        // if handler object then grab handlers
        if (objHandler != null) {
            SimpleEventHandler[] seh = objHandler.GetComponents<SimpleEventHandler>();
            foreach (SimpleEventHandler e in seh)
                btnHandlers.Add(e);
        }

        // also grab them from ourselves
        SimpleEventHandler[] seh1 = this.gameObject.GetComponents<SimpleEventHandler>();
        foreach (SimpleEventHandler e in seh1)
            btnHandlers.Add(e);

        // print warning if none
        if (btnHandlers == null)
            print("Warning: Button handler is null for Button: " + this.gameObject.name);
        if (btnHandlers.Count < 1)
            print("Warning no button handlers for button : " + this.gameObject.name);
		    
        btnState = ButtonState.BTN_DEACTIVATED;

        // add ourself to the simple gui
        SimpleGUI.instance.addElement(this, true);
    }
    #endregion


    #region commands
    //--------------------------------------
    // Commands
    //--------------------------------------
    public override void onShow() {
        this.meshRenderer.enabled = true;
        calcScreenRect();                   // must do this everytime show is called since screen resolution can change
        fingerId = -1;
        isGrabbed = false;

        if (btnHandlers != null) {
            foreach (SimpleEventHandler e in btnHandlers)
                e.onShowElement(this);      // used to notify button was shown, its useful to do any setup on show with this callback
        }
    }

    public override bool processActivated(Vector2 pos, int fingerId) {
        btnState = ButtonState.BTN_ACTIVATED;

        this.fingerId = fingerId;
        isGrabbed = true;

        if (sendActivateEvent) {
            if (btnHandlers != null) {
                foreach (SimpleEventHandler e in btnHandlers)
                    e.onEvent(this);
            }
        }
        return true;
    }

    public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId) {
        return true;
    }

    public override bool processDeactivated(Vector2 pos, int fingerId) {
        btnState = ButtonState.BTN_DEACTIVATED;
        if (sendActivateEvent) {
            if (btnHandlers != null) {
                foreach (SimpleEventHandler e in btnHandlers)
                    e.onEvent(this);        // send event as a release
            }
        }

        // reset finger
        fingerId = -1;
        isGrabbed = false;
        return true;
    }

    public override bool processReleased(Vector2 pos, int fingerId) {
        btnState = ButtonState.BTN_RELEASED;
        if (btnHandlers != null) {
            foreach (SimpleEventHandler e in btnHandlers)
                e.onEvent(this);        // send event as a release
        }

        // reset finger
        fingerId = -1;
        isGrabbed = false;
        return true;
    }

    public override bool isInBounds(Vector2 pos, int fingerId) {
        if (isGrabbed && fingerId == this.fingerId)
            return true;

        if (r.Contains(pos))                // else do standard check
            return true;
        return false;
    }
    #endregion
}
