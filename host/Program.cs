/*
 * The start: does the engine's part and no more. It points the engine stand-in at the game's resources, builds
 * the first scene (a GameObject with LogoInit), runs the frame loop at 30 frames a second, and builds each scene
 * the game then loads by name (Application.LoadLevel) from its description in Scenes/, printing each one.
 * Usage: Host [frames [scene]]   (default 900 frames, i.e. 30 seconds of game time; stops early if the game quits;
 * the first scene is Logo unless named, e.g. an InControl example scene: Host 300 BasicExample)
 */
using System;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int frames = args.Length > 0 ? int.Parse(args[0]) : 900;
			Boot.start(args.Length > 1 ? args[1] : Boot.FIRST_SCENE);
			Engine.Frames(frames);
			Console.WriteLine("stopped in scene " + Engine.loadedLevelName + " after " + Time.frameCount + " frames");
			return 0;
		}
	}
}
