// Stand-in for UnityEngine.PlayerPrefs (Unity engine): key/value preferences kept in the file
// "playerprefs.txt" under Application.persistentDataPath, written on every change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string file { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		static Dictionary<string, object> load()
		{
			if (values != null) return values;
			values = new Dictionary<string, object>();
			if (!File.Exists(file)) return values;
			foreach (string line in File.ReadAllLines(file, Encoding.UTF8)) {
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = unescape(p[1]), v = unescape(p[2]);
				if (p[0] == "i") values[key] = int.Parse(v, CultureInfo.InvariantCulture);
				else if (p[0] == "f") values[key] = float.Parse(v, CultureInfo.InvariantCulture);
				else values[key] = v;
			}
			return values;
		}

		static void save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in values) {
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(escape(kv.Key)).Append('\t').Append(escape(v)).Append('\n');
			}
			File.WriteAllText(file, sb.ToString(), new UTF8Encoding(false));
		}

		static string escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
		static string unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] == '\\' && i + 1 < s.Length) { char c = s[++i]; sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c); }
				else sb.Append(s[i]);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Unity keeps changes in memory and writes them only on PlayerPrefs.Save or when the
		/// application quits, so a crash there can lose them, unlike here.
		/// </summary>
		static void set(string key, object value) { load()[key] = value; save(); }

		public static void SetInt(string key, int value) { set(key, value); }
		public static void SetFloat(string key, float value) { set(key, value); }
		public static void SetString(string key, string value) { set(key, value ?? ""); }
		public static int GetInt(string key, int defaultValue) { return load().TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { return load().TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue) { return load().TryGetValue(key, out object v) && v is string s ? s : defaultValue; }

		// Forgets what was read, so the next access reads the file again (a new start of the game).
		internal static void reset() { values = null; }
	}
}
