/*
 * Stands in for InControl's UnityGyroAxisSource (gamepad input plug-in): reads the device's gyro
 * as axes. The headless engine has no gyro, so calibrating has nothing to take its reference from.
 */
namespace InControl
{
	public class UnityGyroAxisSource
	{
		public static void Calibrate()
		{
		}
	}
}
