/*
 * Dispatches input once per frame. It picks an input mode from the platform, tracks whether a
 * controller is attached, and forwards touches, mouse-simulated touches, controller polling or
 * mouse-and-key processing to delegates that other code assigns. The constructor registers the
 * object as the static instance and fills every delegate with a no-op, so the delegates can be
 * invoked before anyone assigns them. Each onUpdate first checks for a controller, which rebuilds
 * or clears mapControllerInput through onControllerChange. It then clears the per-finger consumed
 * flags and runs the branch for inputMode. The on-screen keyboard is driven separately, from
 * onGuiUpdate.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Receives one pointer event. In TOUCH_SIMULATE mode the mouse buttons arrive as fingerId 1, or as
/// 1 and 2 together for the right button.
/// </summary>
public delegate void ProcessTouchHandler (Vector2 pos, TouchPhase touchState, int fingerId, int tapCount, Vector2 posDelta);
public delegate void ProcessControllerHandler ();
public delegate void ProcessTouchButtonSpecialHandler();
public delegate void ProcessMouseAndKeyHandler();
public delegate void ProcessGlobalPause();

public delegate void ResetEventBoundsCountHandler ();
/// <summary>
/// Passed the new level on each controller transition: Full when a controller appears and None when
/// it is lost.
/// </summary>
public delegate void OnControllerChange(InputHandler.InputControllerLevel inputControllerLevel);

public class InputHandler
{
	public enum InputMode
	{
		MOUSE_AND_KEY,
		TOUCH,
		TOUCH_SIMULATE,
		CONTROLLER
	}

	public enum InputControllerType
	{
		None = 0,
		WindowsXBox,
		AndroidXBox,
		AndroidPS3,
		AndroidGeneric,
		AndroidSamsung,
		ProjectShield,
		MogaPocket,
		MogaPro,
		OUYA,
		Gamestick,
		IOS,


		InControl		// Entire family of controllers recognized by InControl		
	}

	public enum InputControllerLevel
	{
		None = 0,
		Limited,		// Start, Top, Left	
		Extended,		// Above, plus A, B, X, Y	or WASD (Android)
		Full			// All buttons and all axes
	}

	// We use our our own controller inputs to decouple ourselves
	// from device specific input drivers.
	public enum ControllerInput
	{
		// Axes
		None,
		NONE = None, LAST = None,	// older names of the "no control bound" value
		LStickX,
		LStickY,
		RStickX,
		RStickY,
		DpadX,
		DpadY,
		LTrigger,
		RTrigger,

		// Buttons
		LBumper,
		RBumper,
		BtnUp,
		BtnDown,
		BtnLeft,
		BtnRight,
		BtnBack,		// MenuLeft
		BtnStart,		// MenuRight
		BtnLStick,
		BtnRStick,
		BtnOther1,
		BtnOther2,
		BtnOther3,
		BtnOther4,
		BtnOther5,
		BtnOther6,
		BtnOther7,
		BtnOther8,

		// Special
		Touchpanel
	}

	/// <summary>
	/// Set to InControl when a controller is detected and to None when it is lost. controllerLevel
	/// follows as Full or None.
	/// </summary>
	public static InputControllerType controllerType;
	public static InputControllerLevel controllerLevel;

	public enum TouchButtonSpecial
	{
		None,
		Home,
		Back
	}


	// This table will handle XInput, PS3 or any other controller. We should call only
	// these values in input control.
	public Dictionary<ControllerInput,ControllerInputInfo> mapControllerInput = new Dictionary<ControllerInput, ControllerInputInfo>();


	/// <summary>
	/// Length of evtConsumed. consume ignores fingerIds of this value or more.
	/// </summary>
	public static int MAX_TOUCHES = 32;
	protected bool [] evtConsumed = new bool[MAX_TOUCHES];

	/// <summary>
	/// Set by the constructor, so the most recently constructed handler becomes the instance.
	/// </summary>
	public static InputHandler instance;
	/// <summary>
	/// Stays TOUCH until init runs. init leaves it unchanged on platforms it does not list.
	/// </summary>
	public static InputMode inputMode = InputMode.TOUCH;

	public List<ProcessTouchHandler> listTouchHandlers;
	public ResetEventBoundsCountHandler resetEventBoundsHandler;
	public ProcessControllerHandler processControllerHandler;
	public ProcessTouchButtonSpecialHandler processTouchSpecialHandler;
	public ProcessMouseAndKeyHandler processMouseAndKeyHandler;
	public OnControllerChange onControllerChangeHandler;
	public ProcessGlobalPause processGlobalPause;


	// Touch variables
	protected int touchCount;
	/// <summary>
	/// Reused for each touch within a frame instead of declaring a local.
	/// </summary>
	protected Touch touch;

	// Mouse pad variables
	protected bool mouseLeftDown;
	protected bool mouseRightDown;
	protected Vector2 lastPosMouse;
	/// <summary>
	/// The left button's press position and time, checked on release to decide whether the click
	/// counts as a tap.
	/// </summary>
	protected Vector2 mouseLeftDownPos;
	protected float timeMouseDown;

	// keyboard variables
	protected string keyInput;
	/// <summary>
	/// Request flag set by showTouchKeyboard and served in onGuiUpdate, which is where the keyboard
	/// is actually opened.
	/// </summary>
	protected bool needShow;
	protected string keyTextShow;
	protected TouchScreenKeyboard keyboard;
	/// <summary>
	/// Called once with the final text when the keyboard reports done.
	/// </summary>
	protected KeyboardInputHandler keyboardHandler;

	// controller variables
	public static bool hasController;


	#region methods

	/// <summary>
	/// The no-op defaults mean onUpdate and onControllerChange can call every delegate without null
	/// checks.
	/// </summary>
	public InputHandler ()
	{
		instance = this;
		listTouchHandlers = new List<ProcessTouchHandler>();
		processControllerHandler = new ProcessControllerHandler(doNothing);
		processMouseAndKeyHandler = new ProcessMouseAndKeyHandler(doNothing);
		processTouchSpecialHandler = new ProcessTouchButtonSpecialHandler(doNothing);
		resetEventBoundsHandler = new ResetEventBoundsCountHandler(doNothing);
		onControllerChangeHandler = new OnControllerChange(doNothingControllerLevel);
		processGlobalPause = new ProcessGlobalPause(doNothing);
	}

	/// <summary>
	/// The editor check comes first, so Play mode simulates touch with the mouse whatever the build
	/// target.
	/// </summary>
	public static void init()
	{
		if (Application.isEditor) {		// TOUCH_SIMULATE
			Debug.Log("App platform: " + Application.platform);
			inputMode = InputMode.TOUCH_SIMULATE;
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			inputMode = InputMode.TOUCH;
		}
		else if (Application.platform == RuntimePlatform.Android) {
			inputMode = InputMode.TOUCH;
		}
		else if (Application.platform == RuntimePlatform.OSXPlayer) {
			inputMode = InputMode.MOUSE_AND_KEY;
		}
		else if (Application.platform == RuntimePlatform.WindowsPlayer) {
			inputMode = InputMode.MOUSE_AND_KEY;
		}
		else if (Application.platform == RuntimePlatform.LinuxPlayer) {
			inputMode = InputMode.MOUSE_AND_KEY;
		}

		MonoBehaviour.print ("Input mode: " + inputMode);
	}


	protected void doNothing()
	{
	}

	protected void doNothingControllerLevel(InputControllerLevel currentControllerLevel)
	{
        Debug.Log("Controller change detected: " + currentControllerLevel);
	}

	/// <summary>
	/// Rebuilds the map with a new InControl-backed entry for every enum value from LStickX through
	/// Touchpanel, leaving None out. It then flags the eight entries from LStickX to RTrigger as
	/// axes. The loops depend on the declaration order of ControllerInput, and the new objects
	/// replace any flags set on earlier entries.
	/// </summary>
	protected void initControllerInput()
	{
        InputHandler.controllerType = InputControllerType.InControl;

        InputHandler.controllerLevel = InputControllerLevel.Full;

        // Controller type specific handling
        // Different controllers require different types of initialization especially
        // currently button mapping completely.
        ControllerInputInControl.initializeInput();

        this.mapControllerInput = new Dictionary<ControllerInput, ControllerInputInfo>();

        for (ControllerInput idx = ControllerInput.LStickX; idx <= ControllerInput.Touchpanel; idx++) {
            this.mapControllerInput[idx] = new ControllerInputInControl();
            this.mapControllerInput[idx].initialize(idx);
        }

        for (ControllerInput idx = ControllerInput.LStickX; idx <= ControllerInput.RTrigger; idx++) {
            this.mapControllerInput[idx].isAxis = true;
        }
    }


	/// <summary>
	/// Runs at the start of each onUpdate, so a consumed finger stays marked only for the rest of
	/// that frame.
	/// </summary>
	public void clearConsumedFlags()
	{
		for (int i = 0; i < MAX_TOUCHES; i++) {
			evtConsumed[i] = false;
		}
	}

	/// <summary>
	/// Lets one touch handler mark a finger's event as handled. Later handlers can test this with
	/// isEventConsumed.
	/// </summary>
	public void consume (int fingerId)
	{
		if (fingerId < MAX_TOUCHES) {
			evtConsumed[fingerId] = true;
		}
	}

	public bool isEventConsumed(int fingerId)
	{
		return evtConsumed[fingerId];
	}

	/// <summary>
	/// Only records the request. The keyboard opens on the next onGuiUpdate.
	/// </summary>
	public void showTouchKeyboard(KeyboardInputHandler keyboardHandler, string s)
	{
		this.needShow = true;
		this.keyTextShow = s;
		this.keyboardHandler = keyboardHandler;
	}


	////////////////////////////////////////////////
	// EVENT HANDLERS



	/// <summary>
	/// Called after rendering of GUI
	/// </summary>
	public void onGuiUpdate()
	{
        // Opens the keyboard at most once per request. While it is open, the text is copied into
        // keyInput on each call. Once it is done, the text goes to keyboardHandler and the
        // reference is dropped, so the text is reported only once.
        if (needShow)
        {
            needShow = false;
            keyboard = TouchScreenKeyboard.Open(keyTextShow);
        }

        if (keyboard != null)
        {
            keyInput = keyboard.text;
            if (keyboard.done) {
                keyboardHandler(keyInput);
                keyboard = null;
            }
        }
	}


	////////////////////////////////////////////////
	// CONTROLLER


	protected static bool detectController()
	{
		// No controller when InControl reports its Null device. In the editor, an unknown device
		// also counts as no controller.
		if (InControl.InputManager.ActiveDevice == InControl.InputDevice.Null) {
			return false;
		}

		if (Application.isEditor) {
			if (!InControl.InputManager.ActiveDevice.IsKnown) {
				return false;
			}
		}

		return true;
	}


	/// <summary>
	/// Calls onControllerChange only on a transition, so the map is rebuilt once per attach rather
	/// than every frame.
	/// </summary>
	public void checkForController()
	{
		if (detectController()) {
			if (hasController == false) {
				hasController = true;
				onControllerChange();
			}
		}
		else {
			if (hasController == true) {
				hasController = false;
				controllerType = InputControllerType.None;
				onControllerChange();
			}
		}
	}


	protected void onControllerChange()
	{
		if (hasController) {
			// Initialize device specific input mapping (button and axes).
			initControllerInput();
        }
		else {
			// With the map emptied, the resetConsume loops in onUpdate have no entries to visit
			// until a controller returns.
			controllerLevel = InputControllerLevel.None;
			this.mapControllerInput.Clear();
		}

        // The level is read after the branch, so the handler sees Full on attach and None on
        // detach.
        onControllerChangeHandler(controllerLevel);
	}


	/// <summary>
	/// Main input handling here
	/// </summary>
	public void onUpdate()
	{
		// The controller check runs first, so the map is current before any controller handler in
		// this frame reads it.
		checkForController();
        clearConsumedFlags();

		if (inputMode == InputMode.TOUCH) {

			touchCount = Input.touchCount;
			if (touchCount > 0) {
				for (int i = 0; i < touchCount; i++) {
					touch = Input.GetTouch (i);

					// Bounds counting is reset before each touch is offered to the handler list,
					// once per touch rather than once per frame.
					resetEventBoundsHandler();
					foreach (ProcessTouchHandler handler in listTouchHandlers) {
						handler(touch.position, touch.phase, touch.fingerId, touch.tapCount, touch.deltaPosition);
					}
				}
			}

            // Process main menu touch button (Home, Back Key)
            this.processTouchSpecialHandler();

            // Consume flags are reset before processControllerHandler, so getButtonDownConsume can
            // report fresh presses this frame.
            if (hasController) {
                foreach (KeyValuePair<ControllerInput, ControllerInputInfo> pair in this.mapControllerInput)
                {
                    pair.Value.resetConsume();
                }

                processControllerHandler();
            }
        } else if (inputMode == InputMode.CONTROLLER) {

            // init never selects CONTROLLER. Unlike the other branches, this one does not check
            // hasController, and the map is empty whenever no controller is attached.
            foreach (KeyValuePair<ControllerInput, ControllerInputInfo> pair in this.mapControllerInput)
            {
                pair.Value.resetConsume();
            }

            processControllerHandler();
		} else if (inputMode == InputMode.TOUCH_SIMULATE) {
			/////////////////////////////////
			// Mouse Checks
			if (mouseLeftDown) {
				Vector2 posMouse = Input.mousePosition;
                Vector2 mouseDelta = posMouse - lastPosMouse;
				lastPosMouse = Input.mousePosition;;

				resetEventBoundsHandler();
				foreach (ProcessTouchHandler handler in listTouchHandlers) {
					handler(Input.mousePosition, TouchPhase.Moved, 1, 0, mouseDelta);
				}
			}

			// The right button simulates a two-finger drag by moving fingers 1 and 2 together. If
			// both buttons are held, the left block has already updated lastPosMouse, so these
			// deltas are zero.
			if (mouseRightDown) {
				Vector2 posMouse = Input.mousePosition;
				Vector2 mouseDelta = posMouse - lastPosMouse;
				lastPosMouse = Input.mousePosition;;

				resetEventBoundsHandler();
				foreach (ProcessTouchHandler handler in listTouchHandlers) {
					handler(Input.mousePosition, TouchPhase.Moved, 1, 0, mouseDelta);
					handler(Input.mousePosition, TouchPhase.Moved, 2, 0, mouseDelta);
				}
			}

			// The else-if chain handles at most one button press or release per frame. The move
			// blocks above run before the press is recorded, so no Moved event is sent in the
			// press frame.
			if (Input.GetMouseButtonDown(0)) {
				lastPosMouse = Input.mousePosition;
				mouseLeftDownPos = Input.mousePosition;
				mouseLeftDown = true;
				timeMouseDown = Time.realtimeSinceStartup;

				resetEventBoundsHandler();
				foreach (ProcessTouchHandler handler in listTouchHandlers) {
					handler(Input.mousePosition, TouchPhase.Began, 1, 0, Vector2.zero);
				}
			}
			else if (Input.GetMouseButtonUp(0)) {
				mouseLeftDown = false;

				int tapCount = 0;
				// A release counts as a tap only within 0.3 s and within 5% of screen height of
				// the press point. On a screen 1080 pixels high, that means under 54 pixels.
				if ((Time.realtimeSinceStartup - timeMouseDown) < 0.3f) {
					if (Vector2.Distance(mouseLeftDownPos, Input.mousePosition) < Screen.height*0.05f) {
						tapCount = 1;
					}
				}

				resetEventBoundsHandler();
				foreach (ProcessTouchHandler handler in listTouchHandlers) {
					handler(Input.mousePosition, TouchPhase.Ended, 1, tapCount, Vector2.zero);
				}
			}
			else if (Input.GetMouseButtonDown(1)) {
				lastPosMouse = Input.mousePosition;
				mouseRightDown = true;

				resetEventBoundsHandler();
				foreach (ProcessTouchHandler handler in listTouchHandlers) {
					handler(Input.mousePosition, TouchPhase.Began, 1, 0, Vector2.zero);
					handler(Input.mousePosition, TouchPhase.Began, 2, 0, Vector2.zero);
				}
			}
			else if (Input.GetMouseButtonUp(1)) {
				mouseRightDown = false;

				resetEventBoundsHandler();
				foreach (ProcessTouchHandler handler in listTouchHandlers) {
					handler(Input.mousePosition, TouchPhase.Ended, 1, 0, Vector2.zero);
					handler(Input.mousePosition, TouchPhase.Ended, 2, 0, Vector2.zero);
				}
			}
			else if (Input.GetMouseButtonDown(2)) {
				// A middle click is sent as Began then Ended for finger 1 with tapCount 2, as a
				// double tap.
				resetEventBoundsHandler();
				foreach (ProcessTouchHandler handler in listTouchHandlers) {
					handler(Input.mousePosition, TouchPhase.Began, 1, 0, Vector2.zero);
					handler(Input.mousePosition, TouchPhase.Ended, 1, 2, Vector2.zero);
				}
			}

            // Process main menu touch button (Home, Back Key)
            this.processTouchSpecialHandler();

            if (hasController) {
                foreach (KeyValuePair<ControllerInput, ControllerInputInfo> pair in this.mapControllerInput)
                {
                    pair.Value.resetConsume();
                }

                processControllerHandler();
			}
		} else if (inputMode == InputMode.MOUSE_AND_KEY) {
            // Only the delegate runs here. This mode sends no touch or controller events.
            processMouseAndKeyHandler();
		}
	}
	#endregion
}
