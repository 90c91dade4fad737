/*
 * Stands in for InControl's InputDevice (gamepad input plug-in): one gamepad with its controls.
 * A test or the host creates one, attaches it with InputManager.AttachDevice and sets its controls
 * with UpdateWithValue. Direction follows the direction pad, or the left stick when that is pushed
 * further. InputDevice.Null stands for "no device": it is never attached, so its controls read zero.
 */
using System.Collections.Generic;

namespace InControl
{
	public class InputDevice
	{
		public static readonly InputDevice Null = new InputDevice("NullInputDevice") { IsKnown = false };

		readonly Dictionary<InputControlType, InputControl> controls = new Dictionary<InputControlType, InputControl>();

		public string Name { get; private set; }
		public bool IsKnown { get; private set; }
		public TwoAxisInputControl Direction { get; } = new TwoAxisInputControl();

		public InputDevice(string name)
		{
			Name = name;
			IsKnown = true;
			foreach (InputControlType type in System.Enum.GetValues(typeof(InputControlType)))
			{
				controls[type] = new InputControl();
			}
		}

		public InputControl GetControl(InputControlType type)
		{
			return controls[type];
		}

		public InputControl LeftStickX { get { return controls[InputControlType.LeftStickX]; } }
		public InputControl LeftStickY { get { return controls[InputControlType.LeftStickY]; } }
		public InputControl RightStickX { get { return controls[InputControlType.RightStickX]; } }
		public InputControl RightStickY { get { return controls[InputControlType.RightStickY]; } }
		public InputControl DPadX { get { return controls[InputControlType.DPadX]; } }
		public InputControl DPadY { get { return controls[InputControlType.DPadY]; } }
		public InputControl LeftTrigger { get { return controls[InputControlType.LeftTrigger]; } }
		public InputControl RightTrigger { get { return controls[InputControlType.RightTrigger]; } }
		public InputControl LeftBumper { get { return controls[InputControlType.LeftBumper]; } }
		public InputControl RightBumper { get { return controls[InputControlType.RightBumper]; } }
		public InputControl LeftStickButton { get { return controls[InputControlType.LeftStickButton]; } }
		public InputControl RightStickButton { get { return controls[InputControlType.RightStickButton]; } }
		public InputControl Action1 { get { return controls[InputControlType.Action1]; } }
		public InputControl Action2 { get { return controls[InputControlType.Action2]; } }
		public InputControl Action3 { get { return controls[InputControlType.Action3]; } }
		public InputControl Action4 { get { return controls[InputControlType.Action4]; } }

		// Rumble: nothing to drive headless.
		public void Vibrate(float leftMotor, float rightMotor)
		{
		}

		// Commits this frame's control values; true when any of them changed since the last frame.
		internal bool Update()
		{
			var changed = false;
			foreach (var control in controls.Values)
			{
				control.Commit(0f);
				changed |= control.HasChanged;
			}

			float dx = DPadX.Value, dy = DPadY.Value, sx = LeftStickX.Value, sy = LeftStickY.Value;
			if (sx * sx + sy * sy > dx * dx + dy * dy)
			{
				Direction.Commit(sx, sy);
			}
			else
			{
				Direction.Commit(dx, dy);
			}
			return changed;
		}
	}
}
