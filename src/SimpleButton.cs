/*
 * Quad button that turns a mapped controller button, a special touch button or a keyboard key into
 * a call to simulatePress, which is empty here and meant for subclasses.
 */
using UnityEngine;

[AddComponentMenu("SimpleGUI/SimpleButton")]
public class SimpleButton : SimpleQuad {

	public enum ButtonState 
	{
		BTN_DEACTIVATED,
		BTN_ACTIVATED,
		BTN_RELEASED,		
		BTN_NONE = BTN_DEACTIVATED,	// older name: nothing pressed
	}
	
	public ButtonState btnState;
	
	// input from controller, mouse, touch
	public InputHandler.ControllerInput controlBtnPress;    // gamepad/joystick
	public InputHandler.TouchButtonSpecial touchButtonSpecial;
	public KeyCode inputKey;
								// and keyboard input

	
	public virtual void simulatePress(){
		// can be overridden by subclasses
	}

	
	public override void processController(){
		// The ContainsKey check keeps an unmapped input from being looked up in the map before its
		// button-down state is read.
		if (controlBtnPress != InputHandler.ControllerInput.NONE &&
			InputHandler.instance.mapControllerInput.ContainsKey(controlBtnPress) &&
			InputHandler.instance.mapControllerInput[controlBtnPress].getButtonDownConsume()) {
				simulatePress();

		}
		
	}
	
	public override bool processTouchButtonSpecial(InputHandler.TouchButtonSpecial btn) {
		// Returning true reports the touch button as handled.
		if (touchButtonSpecial == btn) {
			simulatePress();
			return true;
		}
		return false;
	}
	
	
	public override void processMouseAndKey(){
		if (inputKey != KeyCode.None &&
			Input.GetKeyDown(inputKey)) {			// for PC/Mac's keyboard input
			simulatePress();
		}
	} 

}
