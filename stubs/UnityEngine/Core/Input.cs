// Stand-in for UnityEngine.Input, Touch and TouchScreenKeyboard (Unity engine): touches, mouse, keys, buttons and
// axes are whatever the host or a test feeds in (nothing by default). Feeding: AddTouch (for the next frame only),
// SetMouse, SetButton and SetAxis (held until changed), PressKey (down in the next frame only). The on-screen
// keyboard shows nothing; its text and done are what a test sets.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public enum KeyCode { None = 0, Escape = 27 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly List<Touch> fedTouches = new List<Touch>();
		static Touch[] frameTouches = new Touch[0];
		static readonly Dictionary<int, Vector2> lastTouchPos = new Dictionary<int, Vector2>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly Dictionary<string, bool> buttons = new Dictionary<string, bool>();
		static readonly Dictionary<string, bool> buttonsLast = new Dictionary<string, bool>();
		static readonly HashSet<KeyCode> fedKeys = new HashSet<KeyCode>(), frameKeys = new HashSet<KeyCode>();
		static readonly bool[] mouseHeld = new bool[3], mouseLast = new bool[3], mouseFrame = new bool[3];
		static Vector3 mousePos, mouseFramePos;

		public static void AddTouch(int fingerId, Vector2 position, TouchPhase phase, int tapCount = 1)
		{
			fedTouches.Add(new Touch { fingerId = fingerId, position = position, phase = phase, tapCount = tapCount });
		}
		public static void SetMouse(Vector3 position, bool leftButtonHeld) { mousePos = position; mouseHeld[0] = leftButtonHeld; }
		public static void SetButton(string name, bool held) { buttons[name] = held; }
		public static void SetAxis(string name, float value) { axes[name] = value; }
		public static void PressKey(KeyCode key) { fedKeys.Add(key); }

		internal static void beginFrame()
		{
			List<Touch> list = new List<Touch>();
			foreach (Touch t in fedTouches) {
				Touch touch = t;
				touch.deltaPosition = lastTouchPos.TryGetValue(t.fingerId, out Vector2 last) && t.phase != TouchPhase.Began ? t.position - last : Vector2.zero;
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) lastTouchPos.Remove(t.fingerId);
				else lastTouchPos[t.fingerId] = t.position;
				list.Add(touch);
			}
			fedTouches.Clear();
			frameTouches = list.ToArray();
			frameKeys.Clear();
			frameKeys.UnionWith(fedKeys);
			fedKeys.Clear();
			for (int i = 0; i < 3; i++) { mouseLast[i] = mouseFrame[i]; mouseFrame[i] = mouseHeld[i]; }
			mouseFramePos = mousePos;
		}
		internal static void endFrame()
		{
			foreach (KeyValuePair<string, bool> kv in buttons) buttonsLast[kv.Key] = kv.Value;
		}
		internal static void reset()
		{
			fedTouches.Clear(); frameTouches = new Touch[0]; lastTouchPos.Clear(); axes.Clear(); buttons.Clear(); buttonsLast.Clear();
			fedKeys.Clear(); frameKeys.Clear();
			for (int i = 0; i < 3; i++) mouseHeld[i] = mouseLast[i] = mouseFrame[i] = false;
			mousePos = mouseFramePos = Vector3.zero;
		}

		public static int touchCount { get { return frameTouches.Length; } }
		public static Touch GetTouch(int index) { return frameTouches[index]; }

		public static Vector3 mousePosition { get { return mouseFramePos; } }
		public static bool GetMouseButton(int button) { return button < 3 && mouseFrame[button]; }
		public static bool GetMouseButtonDown(int button) { return button < 3 && mouseFrame[button] && !mouseLast[button]; }
		public static bool GetMouseButtonUp(int button) { return button < 3 && !mouseFrame[button] && mouseLast[button]; }

		/// <summary>
		/// An axis that was never set gives 0 here, while Unity throws an ArgumentException for an
		/// axis not set up in its Input Manager.
		/// </summary>
		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
		/// <summary>
		/// A button that was never set reads as not held here, while Unity throws an
		/// ArgumentException for a button not set up in its Input Manager.
		/// </summary>
		public static bool GetButton(string buttonName) { return buttons.TryGetValue(buttonName, out bool b) && b; }
		public static bool GetButtonDown(string buttonName) { return GetButton(buttonName) && !(buttonsLast.TryGetValue(buttonName, out bool l) && l); }
		public static bool GetButtonUp(string buttonName) { return !GetButton(buttonName) && buttonsLast.TryGetValue(buttonName, out bool l) && l; }
		public static bool GetKeyDown(KeyCode key) { return frameKeys.Contains(key); }
		// No joystick is plugged into this machine (a test's gamepad is an InControl device).
		public static string[] GetJoystickNames() { return new string[0]; }
	}

	public class TouchScreenKeyboard
	{
		public string text { get; set; }
		public bool done { get; set; }
		public static TouchScreenKeyboard Open(string text) { return new TouchScreenKeyboard { text = text }; }
	}
}
