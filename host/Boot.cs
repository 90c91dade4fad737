/*
 * What the engine does when the game starts: resets the engine stand-in, points it at the game's Resources
 * (copied next to the program) and at the scene builder, and loads the first scene (Logo, or a scene opened on its
 * own such as an InControl example). Tests start the game the same way, then run frames.
 */
using System;
using System.IO;
using UnityEngine;

namespace Host
{
	public static class Boot
	{
		public const string FIRST_SCENE = "Logo";

		public static void start(string firstScene = FIRST_SCENE)
		{
			System.Reflection.Assembly.Load("Game");
			Engine.Reset();
			Engine.resourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
			Engine.sceneBuilder = Scenes.build;
			Engine.LoadScene(firstScene);
		}

		/// <summary>Runs frames until the condition holds; false if it didn't within maxFrames.</summary>
		public static bool runUntil(Func<bool> condition, int maxFrames = 600)
		{
			for (int i = 0; i < maxFrames; i++) {
				if (condition()) return true;
				Engine.Frame();
			}
			return condition();
		}

		public static bool runUntilScene(string scene, int maxFrames = 600)
		{
			return runUntil(() => Engine.loadedLevelName == scene, maxFrames);
		}
	}
}
