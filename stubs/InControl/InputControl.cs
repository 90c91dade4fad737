/*
 * Stands in for InControl's InputControl (gamepad input plug-in): a named control of an
 * InputDevice (a button, stick axis, trigger or the scroll wheel), as GetControl returns it.
 */
namespace InControl
{
	public class InputControl : OneAxisInputControl
	{
	}
}
