// Stand-in for UnityEngine.Application (Unity engine): LoadLevel hands the scene name to the host's scene builder
// (at the end of the frame); persistentDataPath is a folder on this machine, from the environment variable
// PERSISTENT_DATA_PATH, else a folder under the user's local application data.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string dataFolder;

		public static string persistentDataPath
		{
			get {
				if (dataFolder == null) {
					dataFolder = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
					if (string.IsNullOrEmpty(dataFolder))
						dataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "unity-game");
					Directory.CreateDirectory(dataFolder);
				}
				return dataFolder;
			}
		}
		public static string dataPath { get { return Path.GetDirectoryName(Engine.resourcesPath.TrimEnd('/', '\\')); } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return Engine.platform; } }
		public static int targetFrameRate { get; set; } = -1;
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;
		public static string loadedLevelName { get { return Engine.loadedLevelName; } }

		public static void LoadLevel(string name) { Engine.requestLoad(name); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Engine.requestLoadAdditive(name); }
		public static void Quit() { Engine.quitRequested = true; }
		public static void OpenURL(string url) { Engine.openedUrls.Add(url); }

		internal static void reset() { dataFolder = null; targetFrameRate = -1; }
	}
}
