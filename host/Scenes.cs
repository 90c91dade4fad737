/*
 * Builds the scenes the game loads by name. Scenes are not written: each holds only the objects the game's
 * code looks up there, described in Scenes/<scene>.scene (and any Scenes/<scene>.<part>.scene) in the
 * engine stand-in's plain object format (see stubs/UnityEngine/Core/PrefabText.cs), built together as one text.
 */
using System;
using System.IO;
using UnityEngine;

namespace Host
{
	public static class Scenes
	{
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Scenes");

		public static void build(string name)
		{
			Console.WriteLine("Loading scene: " + name);
			string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, name + ".*scene") : new string[0];
			Array.Sort(files, StringComparer.Ordinal);
			// The parts are built as one text, so a part can refer to (@path) or add to an object of another.
			string text = "";
			foreach (string f in files) {
				string part = Path.GetFileName(f);
				if (part == name + ".scene" || part.StartsWith(name + ".") && part.Split('.').Length == 3)
					text += File.ReadAllText(f) + "\n";
			}
			PrefabText.Build(text, false);
		}
	}
}
