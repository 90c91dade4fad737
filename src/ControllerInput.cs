/*
 * Reads one logical controller input per object and turns it into an axis value, a three-way
 * discrete step, or a button's press, release or held state. ControllerInputInfo reads Unity's
 * named axes and buttons through inputName, while ControllerInputInControl overrides the same
 * calls to read the InControl active device selected by inputType. Both classes pass axis readings
 * through mapAxisRange, which applies the invert and remap flags. Each object keeps its own
 * lastValue, timeNextDiscrete and isConsumed state. isConsumed clears only through resetConsume,
 * so a caller must reset it before polling getButtonDownConsume in each frame.
 */
using InControl;
using UnityEngine;

public class ControllerInputInfo
{
    public string inputName;
    public InputHandler.ControllerInput inputID;
    public bool isAxis;     // Axis always have a continuous value (negative to positive) -1 to 1
    public bool invert;
    /// <summary>
    /// Set by getButtonDownConsume once it reports a press. While it stays true, later calls return
    /// false, until resetConsume clears it.
    /// </summary>
    public bool isConsumed;
    /// <summary>
    /// When true, mapAxisRange maps the -1..1 input onto 0..1, or onto 0..-1 when invert is also
    /// set.
    /// </summary>
    public bool remapNegativeToPositiveRange;

    /// <summary>
    /// Seconds of real time between repeated nonzero steps from getAxisDiscreteWithInterval while
    /// the axis is held. It is static and writable, so a change affects every instance.
    /// </summary>
    public static float AXIS_DISCRETE_INTERVAL = 0.5f;

    /// <summary>
    /// Latest mapped axis reading, written by both discrete methods.
    /// </summary>
    protected float lastValue;
    protected float scratchValue;
    protected int lastState;
    protected int scratchState;
    /// <summary>
    /// Time in realtimeSinceStartup after which the next nonzero step may be returned. A value of 0
    /// lets the next push past the threshold fire at once.
    /// </summary>
    public float timeNextDiscrete;

    /// <summary>
    /// Uses the enum's name as the Unity Input Manager entry, so LStickX reads the axis or button
    /// named "LStickX".
    /// </summary>
    public virtual void initialize(InputHandler.ControllerInput inputType)
    {
        inputName = inputType.ToString();
    }

    public void resetConsume()
    {
        this.isConsumed = false;
    }

    /// <summary>
    /// Worked values with remapping: f=-1 gives 0, f=0 gives 0.5, f=1 gives 1, and with invert
    /// these become 0, -0.5 and -1. Without remapping, invert only negates f.
    /// </summary>
    protected float mapAxisRange(float f)
    {
        if (this.remapNegativeToPositiveRange) {
            if (this.invert) {
                return -0.5f * (f + 1.0f);
            }
            else {
                return 0.5f * (f + 1.0f);
            }
        }
        else {
            if (this.invert) {
                return -f;
            }
            else {
                return f;
            }
        }
    }

    public virtual float getAxis()
    {
        return this.mapAxisRange(Input.GetAxis(inputName));
    }


    // Continuous (default) discrete = 0, < 0.5 (left), 0.5 - 1.0 (right)
    public virtual int getAxisDiscrete()
    {
        // Thresholds the mapped value at 0.5: 0.7 gives 1, -0.6 gives -1, 0.3 gives 0. With
        // remapping on, a resting stick maps to 0.5 and so returns 1.
        this.lastValue = this.mapAxisRange(Input.GetAxis(inputName));

        if (Mathf.Abs(lastValue) < 0.5f) {
            return 0;
        }
        else if (lastValue >= 0.5f) {
            return 1;
        }
        else {
            return -1;
        }
    }

    // Return interval 
    public virtual int getAxisDiscreteWithInterval()
    {
        // Returns one step when the magnitude first reaches 0.5, then repeats every
        // AXIS_DISCRETE_INTERVAL while held. For example, when held from t=10.0 it returns 1 at
        // 10.0, returns 0 until a frame after 10.5, then returns 1 again.
        this.lastValue = this.mapAxisRange(Input.GetAxis(inputName));

        if (Mathf.Abs(lastValue) < 0.5f) {
            // Dropping below the threshold clears the timer, so releasing and pushing again steps
            // immediately with no wait.
            timeNextDiscrete = 0;
            return 0;
        }
        else if (Time.realtimeSinceStartup > timeNextDiscrete) {
            timeNextDiscrete = Time.realtimeSinceStartup + AXIS_DISCRETE_INTERVAL;

            if (lastValue >= 0.5f)
                return 1;
            else
                return -1;
        }

        // The axis is held but still inside the interval, so no step is returned this call.
        return 0;
    }

    /// <summary>
    /// Edge-triggered: true only in the frame Unity records the press, whereas getButton stays true
    /// for as long as the button is held.
    /// </summary>
    public virtual bool getButtonDown()
    {
        return Input.GetButtonDown(this.inputName);
    }

    public virtual bool getButtonDownConsume()
    {
        // Lets several readers in one frame share a press: only the first caller after
        // resetConsume sees it.
        if (isConsumed) {
            return false;
        }

        if (Input.GetButtonDown(this.inputName)) {
            isConsumed = true;

            return true;
        }
        else {
            return false;
        }
    }

    public virtual bool getButtonUp()
    {
        return Input.GetButtonUp(this.inputName);
    }

    public virtual bool getButton()
    {
        return Input.GetButton(this.inputName);
    }
}


/// <summary>
/// InControl wrapper. We unify Android and Window input styles here, abstract away lower level specifics.
/// 
/// Android controllers are treated as if they were XInput/PS3 and the user presses whatever button to map.
/// Custom icons indicate button names.
/// </summary>
public class ControllerInputInControl : ControllerInputInfo
{
    /// <summary>
    /// Shared by all instances. initializeInput only sets this flag.
    /// </summary>
    protected static bool initialized;
    /// <summary>
    /// Selects which InControl control each getter reads. It is set in initialize.
    /// </summary>
    protected InputHandler.ControllerInput inputType;

    public override void initialize(InputHandler.ControllerInput inputType)
    {
        // inputName is still filled so that members of the base class relying on it keep a value.
        this.inputName = inputType.ToString();
        this.inputType = inputType;
    }

    /// <summary>
    /// One-time initialization of the controller input.
    /// </summary>
    public static void initializeInput() {
		// Idempotent: only the first call sets the flag, and later calls return at once.
		if (initialized) 
			return;
		initialized = true;
	}


	public override float getAxis()
	{
        // Starts at 0 so that any inputType without a branch below reads as a centred axis. This
        // covers buttons and Touchpanel, and the reading is still passed through mapAxisRange.
        this.scratchValue = 0; 

		if (this.inputType == InputHandler.ControllerInput.LStickX) {
            this.scratchValue = InputManager.ActiveDevice.LeftStickX.Value;
		}
        else if (inputType == InputHandler.ControllerInput.RStickX) {
            this.scratchValue = InputManager.ActiveDevice.RightStickX.Value;
		}
		else if (inputType == InputHandler.ControllerInput.LStickY) {
            this.scratchValue = InputManager.ActiveDevice.LeftStickY.Value;
        }
        else if (inputType == InputHandler.ControllerInput.RStickY) {
            this.scratchValue = InputManager.ActiveDevice.RightStickY.Value;
        }
        else if (inputType == InputHandler.ControllerInput.DpadX) {
            this.scratchValue = InputManager.ActiveDevice.DPadX;
        }
        else if (inputType == InputHandler.ControllerInput.DpadY) {
            this.scratchValue = InputManager.ActiveDevice.DPadY;
        }
        else if (inputType == InputHandler.ControllerInput.LTrigger) {
            this.scratchValue = InputManager.ActiveDevice.LeftTrigger.Value;
        }
        else if (inputType == InputHandler.ControllerInput.RTrigger) {
            this.scratchValue = InputManager.ActiveDevice.RightTrigger.Value;
        }

        return this.mapAxisRange(this.scratchValue);
	}

    public override int getAxisDiscrete()
    {
        // Uses the same 0.5 thresholds as the base class, but on the InControl reading from
        // getAxis instead of the base version's direct Input.GetAxis call.
        this.lastValue = getAxis();

        if (Mathf.Abs(lastValue) < 0.5f) {
            return 0;
        }
        else if (lastValue >= 0.5f) {
            return 1;
        }
        else {
            return -1;
        }
    }

    public override int getAxisDiscreteWithInterval()
    {
        // Same interval logic as the base class, fed from the InControl reading.
        this.lastValue = getAxis();

        if (Mathf.Abs(lastValue) < 0.5f) {
            timeNextDiscrete = 0;
            return 0;
        }
        else if (Time.realtimeSinceStartup > timeNextDiscrete) {
            timeNextDiscrete = Time.realtimeSinceStartup + AXIS_DISCRETE_INTERVAL;

            if (lastValue >= 0.5f)
                return 1;
            else
                return -1;
        }

        return 0;
    }


    public override bool getButtonDown()
	{
		// Face buttons map by position to InControl actions: BtnDown to Action1, BtnRight to
		// Action2, BtnLeft to Action3 and BtnUp to Action4. Start and Back are looked up through
		// GetControl. Axes, BtnOther1-8 and Touchpanel fall through to false.
		if (inputType == InputHandler.ControllerInput.BtnLeft) {
			return InputManager.ActiveDevice.Action3.WasPressed;
		}
		else if (inputType == InputHandler.ControllerInput.BtnRight) {
			return InputManager.ActiveDevice.Action2.WasPressed;
		}
		else if (inputType == InputHandler.ControllerInput.BtnDown) {
			return InputManager.ActiveDevice.Action1.WasPressed;
		}
		else if (inputType == InputHandler.ControllerInput.BtnUp) {
			return InputManager.ActiveDevice.Action4.WasPressed;
		}
		else if (inputType == InputHandler.ControllerInput.RBumper) {
			return InputManager.ActiveDevice.RightBumper.WasPressed;
		}
		else if (inputType == InputHandler.ControllerInput.LBumper) {
			return InputManager.ActiveDevice.LeftBumper.WasPressed;
		}
		else if (inputType == InputHandler.ControllerInput.BtnLStick) {
			return InputManager.ActiveDevice.LeftStickButton.WasPressed;
		}
		else if (inputType == InputHandler.ControllerInput.BtnRStick) {
			return InputManager.ActiveDevice.RightStickButton.WasPressed;
		}
		else if (inputType == InputHandler.ControllerInput.BtnStart) {
			return InputManager.ActiveDevice.GetControl(InputControlType.Start).WasPressed;
		}
		else if (inputType == InputHandler.ControllerInput.BtnBack) {
			return InputManager.ActiveDevice.GetControl(InputControlType.Back).WasPressed;
		}

		return false;
	}

    /// <summary>
    /// This method is meant for things like pause which we do not want to repeatly catch while paused.
    /// System must call resetConsume() at start of loop.
    /// </summary>
    /// <returns></returns>
    public override bool getButtonDownConsume()
    {

        // Unlike the base version, which polls Unity's named button, this goes through
        // getButtonDown so the InControl mapping above applies.
        if (isConsumed) {
            return false;
        }

        if (this.getButtonDown()) {
            isConsumed = true;

            return true;
        }
        else {
            return false;
        }
    }

	public override bool getButtonUp()
	{
		// Same button mapping as getButtonDown, reporting the release edge through WasReleased.
		if (inputType == InputHandler.ControllerInput.BtnLeft) {
			return InputManager.ActiveDevice.Action3.WasReleased;
		}
		else if (inputType == InputHandler.ControllerInput.BtnRight) {
			return InputManager.ActiveDevice.Action2.WasReleased;
		}
		else if (inputType == InputHandler.ControllerInput.BtnDown) {
			return InputManager.ActiveDevice.Action1.WasReleased;
		}
		else if (inputType == InputHandler.ControllerInput.BtnUp) {
			return InputManager.ActiveDevice.Action4.WasReleased;
		}
		else if (inputType == InputHandler.ControllerInput.RBumper) {
			return InputManager.ActiveDevice.RightBumper.WasReleased;
		}
		else if (inputType == InputHandler.ControllerInput.LBumper) {
			return InputManager.ActiveDevice.LeftBumper.WasReleased;
		}
		else if (inputType == InputHandler.ControllerInput.BtnLStick) {
			return InputManager.ActiveDevice.LeftStickButton.WasReleased;
		}
		else if (inputType == InputHandler.ControllerInput.BtnRStick) {
			return InputManager.ActiveDevice.RightStickButton.WasReleased;
		}
		else if (inputType == InputHandler.ControllerInput.BtnStart) {
			return InputManager.ActiveDevice.GetControl(InputControlType.Start).WasReleased;
		}
		else if (inputType == InputHandler.ControllerInput.BtnBack) {
			return InputManager.ActiveDevice.GetControl(InputControlType.Back).WasReleased;
		}

		return false;
	}

	public override bool getButton()
	{
		// Same mapping again, reporting the held state through IsPressed on every frame the button
		// is down.
		if (inputType == InputHandler.ControllerInput.BtnLeft) {
			return InputManager.ActiveDevice.Action3.IsPressed;
		}
		else if (inputType == InputHandler.ControllerInput.BtnRight) {
			return InputManager.ActiveDevice.Action2.IsPressed;
		}
		else if (inputType == InputHandler.ControllerInput.BtnDown) {
			return InputManager.ActiveDevice.Action1.IsPressed;
		}
		else if (inputType == InputHandler.ControllerInput.BtnUp) {
			return InputManager.ActiveDevice.Action4.IsPressed;
		}
		else if (inputType == InputHandler.ControllerInput.RBumper) {
			return InputManager.ActiveDevice.RightBumper.IsPressed;
		}
		else if (inputType == InputHandler.ControllerInput.LBumper) {
			return InputManager.ActiveDevice.LeftBumper.IsPressed;
		}
		else if (inputType == InputHandler.ControllerInput.BtnLStick) {
			return InputManager.ActiveDevice.LeftStickButton.IsPressed;
		}
		else if (inputType == InputHandler.ControllerInput.BtnRStick) {
			return InputManager.ActiveDevice.RightStickButton.IsPressed;
		}
		else if (inputType == InputHandler.ControllerInput.BtnStart) {
			return InputManager.ActiveDevice.GetControl(InputControlType.Start).IsPressed;
		}
		else if (inputType == InputHandler.ControllerInput.BtnBack) {
			return InputManager.ActiveDevice.GetControl(InputControlType.Back).IsPressed;
		}

		return false;
	}
}
