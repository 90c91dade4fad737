// Stand-in for UnityEngine.Debug (Unity engine): log lines go to the console by Engine.logLevel; errors are
// also kept in Engine.errors. Drawing calls do nothing.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { if (Engine.logLevel <= 0) Console.WriteLine(message); }
		public static void LogWarning(object message) { if (Engine.logLevel <= 1) Console.WriteLine("[warning] " + message); }
		public static void LogError(object message)
		{
			Engine.errors.Add(message?.ToString());
			if (Engine.logLevel <= 2) Console.Error.WriteLine("[error] " + message);
		}
		public static void LogException(Exception e) { Engine.reportException(null, "LogException", e); }
		public static void Break() { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}
}
