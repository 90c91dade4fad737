/*
 * Stands in for InControl's InputManager (gamepad input plug-in): the attached devices and the
 * active one. It starts with no device: ActiveDevice is InputDevice.Null. A test or the host
 * attaches devices with AttachDevice / DetachDevice. At the start of each engine frame every
 * attached device commits its control values; ActiveDevice is then the last device whose input
 * changed, else the one active before, else the first attached, else InputDevice.Null.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace InControl
{
	public static class InputManager
	{
		static readonly List<InputDevice> devices = new List<InputDevice>();

		public static ReadOnlyCollection<InputDevice> Devices { get; } = devices.AsReadOnly();
		public static InputDevice ActiveDevice { get; private set; } = InputDevice.Null;

		static InputManager()
		{
			UnityEngine.Engine.frameStart += UpdateDevices;
		}

		public static void AttachDevice(InputDevice device)
		{
			if (devices.Contains(device))
			{
				return;
			}
			devices.Add(device);
			if (ActiveDevice == InputDevice.Null)
			{
				ActiveDevice = device;
			}
		}

		public static void DetachDevice(InputDevice device)
		{
			devices.Remove(device);
			if (ActiveDevice == device)
			{
				ActiveDevice = devices.Count > 0 ? devices[0] : InputDevice.Null;
			}
		}

		static void UpdateDevices()
		{
			foreach (var device in devices)
			{
				if (device.Update())
				{
					ActiveDevice = device;
				}
			}
		}
	}
}
