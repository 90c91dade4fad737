// Stand-in for UnityEngine.GUI, GUILayout and GUILayoutOption (Unity engine, immediate-mode GUI): draws
// nothing; buttons are never pressed, toggles and sliders return the value given.
namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
	}

	public static class GUI
	{
		public static bool Button(Rect position, string text) => false;

		public static void Label(Rect position, string text)
		{
		}

		public static bool Toggle(Rect position, bool value, string text) => value;
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect)
		{
		}

		public static void EndArea()
		{
		}

		public static void BeginHorizontal(params GUILayoutOption[] options)
		{
		}

		public static void EndHorizontal()
		{
		}

		public static void Box(string text, params GUILayoutOption[] options)
		{
		}

		public static bool Button(string text, params GUILayoutOption[] options) => false;

		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) => value;
	}
}
