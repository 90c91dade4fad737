/*
 * Variant of SimplePushButton that fires handlers at the moment of press instead of on release,
 * and still sends continued events when isContinuous is set. Deactivate and release only update
 * btnState, so a tap on a non-continuous button yields exactly one event.
 */
using UnityEngine;


[AddComponentMenu("SimpleGUI/SimplePushInstantButton")]
public class SimplePushInstantButton : SimplePushButton {

    #region commands
    //--------------------------------------
    // Commands
    //--------------------------------------
    public override bool processActivated(Vector2 pos, int fingerId) {
        btnState = ButtonState.BTN_ACTIVATED;

        // Fires on every press, regardless of sendActivateEvent.
        if (btnHandlers != null) {
            foreach (SimpleEventHandler e in btnHandlers)
                e.onEvent(this);                // we will not call an activated event on an instant button
        }
        return true;
    }

    public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId) {
        if (isContinuous) {
            if (btnHandlers != null) {
                foreach (SimpleEventHandler e in btnHandlers)
                    e.onEvent(this);
            }
        }
        return true;
    }

    public override bool processDeactivated(Vector2 pos, int fingerId) {
        btnState = ButtonState.BTN_DEACTIVATED;
        return true;
    }

    public override bool processReleased(Vector2 pos, int fingerId) {
        // No event here, because the press already sent it.
        btnState = ButtonState.BTN_RELEASED;
        return true;
    }


    // simulate press of this button programatically
    public override void simulatePress() {
        btnState = ButtonState.BTN_RELEASED;            // perform as activated event

        // Unlike the parent's simulatePress, no effects run, and handlers see BTN_RELEASED during
        // the call.
        if (btnHandlers != null) {
            foreach (SimpleEventHandler e in btnHandlers)
                e.onEvent(this);
        }
    }
    #endregion
}
