/*
 * Stands in for InControl's InputControlType (gamepad input plug-in): names the controls of an
 * InputDevice. Start, Back and ScrollWheel are asked for through GetControl; the rest name the
 * controls that InputDevice exposes as properties.
 */
namespace InControl
{
	public enum InputControlType
	{
		LeftStickX,
		LeftStickY,
		RightStickX,
		RightStickY,
		DPadX,
		DPadY,
		LeftTrigger,
		RightTrigger,
		LeftBumper,
		RightBumper,
		LeftStickButton,
		RightStickButton,
		Action1,
		Action2,
		Action3,
		Action4,
		Start,
		Back,
		ScrollWheel
	}
}
