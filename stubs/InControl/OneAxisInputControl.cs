/*
 * Stands in for InControl's OneAxisInputControl (gamepad input plug-in): one button or axis.
 * Value and IsPressed hold this frame's state; WasPressed / WasReleased compare it with the last
 * frame's. A test or the host sets the value with UpdateWithValue; it is read from the next frame
 * on (InputManager commits every attached device at the start of each frame) and held until set again.
 */
namespace InControl
{
	public class OneAxisInputControl
	{
		float nextValue;
		bool lastState;

		public float Value { get; private set; }
		public bool IsPressed { get; private set; }
		public bool WasPressed { get { return IsPressed && !lastState; } }
		public bool WasReleased { get { return !IsPressed && lastState; } }

		internal bool HasChanged { get; private set; }

		// Sets the value this control reads from the next frame on.
		public void UpdateWithValue(float value)
		{
			nextValue = value;
		}

		internal void Commit(float threshold)
		{
			Commit(nextValue, threshold);
		}

		internal void Commit(float value, float threshold)
		{
			HasChanged = value != Value;
			lastState = IsPressed;
			Value = value;
			IsPressed = System.Math.Abs(value) > threshold;
		}

		public static implicit operator bool(OneAxisInputControl control)
		{
			return control.IsPressed;
		}

		public static implicit operator float(OneAxisInputControl control)
		{
			return control.Value;
		}
	}
}
