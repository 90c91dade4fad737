// Stand-in for UnityEngine.Resources and UnityEngine.TextAsset (Unity engine): Resources.Load(path) reads the file
// of that path under Engine.resourcesPath, any extension. Text data (.xml .txt .bytes .json .csv) comes back as a
// TextAsset, a .prefab text file as a prefab GameObject built by PrefabText, .mat/.png/.wav files as blank
// Material/Texture2D/AudioClip placeholders. A path with no file gives null, as in Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;
		internal TextAsset(byte[] data) { this.data = data; }
		public byte[] bytes { get { return (byte[])data.Clone(); } }
		public string text
		{
			get {
				string s = Encoding.UTF8.GetString(data);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			if (string.IsNullOrEmpty(path)) return null;
			if (cache.TryGetValue(path, out Object cached) && cached) return cached;
			string file = find(path);
			if (file == null) return null;
			Object asset = loadFile(file);
			if (asset != null) asset.name = Path.GetFileNameWithoutExtension(file);
			cache[path] = asset;
			return asset;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }

		internal static void reset() { cache.Clear(); }

		static string find(string path)
		{
			string full = Path.Combine(Engine.resourcesPath, path.Replace('\\', '/'));
			string dir = Path.GetDirectoryName(full);
			string baseName = Path.GetFileName(full);
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir))
				if (Path.GetFileNameWithoutExtension(f) == baseName) return f;
			return null;
		}

		static Object loadFile(string file)
		{
			switch (Path.GetExtension(file).ToLowerInvariant()) {
				case ".prefab": {
					GameObject[] roots = PrefabText.Build(File.ReadAllText(file, Encoding.UTF8), true);
					return roots.Length > 0 ? roots[0] : null;
				}
				case ".mat": return blank("Material");
				case ".png": case ".jpg": case ".tga": case ".psd": return blank("Texture2D");
				case ".wav": case ".ogg": case ".mp3": return blank("AudioClip");
				default: return new TextAsset(File.ReadAllBytes(file));
			}
		}

		static Object blank(string typeName)
		{
			Type t = typeof(Object).Assembly.GetType("UnityEngine." + typeName);
			return t == null ? null : (Object)Activator.CreateInstance(t, true);
		}
	}
}
