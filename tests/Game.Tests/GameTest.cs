/*
 * Test base: every test starts the engine stand-in afresh with its own temporary persistent-data folder
 * (PlayerPrefs and saves), and tests never run in parallel (the engine is one static world). What a test leaves in
 * static state outside the engine (attached controllers, the VR flag, the NPC list, the time of the last load) is
 * cleared after it. Then the few helpers the test files share: the program's start up to play, a player's taps, scene
 * objects as the engine builds them.
 */
using System;
using System.IO;
using System.Linq;
using InControl;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

[CollectionDefinition("Engine", DisableParallelization = true)]
public class EngineCollection { }

public abstract class GameTest : IDisposable
{
	protected readonly string dataDir;

	protected GameTest()
	{
		dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dataDir);
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataDir);
		Engine.Reset();
	}

	public void Dispose()
	{
		foreach (InputDevice device in InputManager.Devices.ToArray()) InputManager.DetachDevice(device);
		InputHandler.hasController = false;
		MyGameMgr.isVR = false;
		GameActorNpc.listAllNpc.Clear();
		GameState.timeLastLoadGame = 0;
		Engine.Reset();
		try { Directory.Delete(dataDir, true); } catch (IOException) { }
	}

	protected static GameActorPlayer player { get { return GameActorPlayer.instance; } }

	protected static T find<T>(string path) where T : Component { return GameObject.Find(path).GetComponent<T>(); }

	// a GUI element by its path under SimpleGUI, and whether it shows
	protected static SimpleGUIElement gui(string path) { return find<SimpleGUIElement>("SimpleGUI/" + path); }

	protected static bool shown(string path) { return gui(path).isEnabled; }

	protected static Vector2 screenPos(Vector3 world) { return SimpleGUI.instance.getCamera().WorldToScreenPoint(world); }

	// a finger down in one frame and up in the next: at a screen point, on an element, on the element at a GUI path
	protected static void tap(Vector2 pos)
	{
		Input.AddTouch(0, pos, TouchPhase.Began);
		Engine.Frame();
		Input.AddTouch(0, pos, TouchPhase.Ended, 1);
		Engine.Frame();
	}

	protected static void tap(SimpleGUIElement elem) { tap(screenPos(elem.transform.position)); }

	protected static void tap(string path) { tap(gui(path)); }

	// the row of a list panel (quests, talents) whose label starts with the text
	protected static void tapRow(string list, string text)
	{
		tap(find<SimpleGUIContainer>("SimpleGUI/" + list).getChildren().First(e => e.getTextElement().text.StartsWith(text)));
	}

	// the program's start: logo, start scene, the main menu with its cut-scene done
	protected static void bootToMenu()
	{
		Host.Boot.start();
		Assert.True(Host.Boot.runUntil(() => Engine.loadedLevelName == "MainMenu" && CutScene.currentCutScene != null && !CutScene.cutSceneIsRunning, 900));
	}

	// New Game from the menu: the player arrives in IntroMine, in play, at the intro's start
	protected static void startNewGame()
	{
		bootToMenu();
		tap("GuiMainMenuSimple/BtnNewGame");
		runUntilInPlay();
	}

	// a new game past its intro
	protected static void playNewGame()
	{
		startNewGame();
		passIntro();
	}

	// a new game's intro: character creation as it comes, the pan, the tutorial's panels
	protected static void passIntro()
	{
		Assert.True(Host.Boot.runUntil(() => shown("GuiChooseGender"), 5));
		tap("GuiChooseGender/BtnOK");
		tap("GuiCustomize/BtnFace");
		tap("GuiCustomizeFace/BtnApply");
		Assert.True(Host.Boot.runUntil(() => shown("GuiChooseProfession"), 5));
		tap("GuiChooseProfessionOK");
		for (int i = 0; i < 5; i++) {
			Assert.True(Host.Boot.runUntil(() => InfoPanel.instance.isShown(), 300));
			tap(InfoPanel.instance.elemBtnOK);
		}
		Assert.True(Host.Boot.runUntil(() => !InfoPanel.instance.isShown() && !CutScene.cutSceneIsRunning, 60));
		Engine.Frames(30);
	}

	protected static void runUntilInPlay()
	{
		Assert.True(Host.Boot.runUntil(() => Engine.loadedLevelName == "IntroMine" && MyGameMgr.globalState == MyGameMgr.GlobalState.PLAY, 1200));
		Engine.Frames(30);
	}

	// scene objects as the engine builds them (plain object format), woken together
	protected static void build(string objects)
	{
		Engine.Build(() => PrefabText.Build(objects, false));
		Engine.Frames(3);
	}

	// an NPC as a spawner places it: its prefab instantiated at an offset from the player, facing him
	protected static GameActorNpc npc(string prefab, Vector3 offset)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Npc/" + prefab), player.myTransform.position + offset, Quaternion.LookRotation(-offset));
		Engine.Frames(2);
		return go.GetComponent<GameActorNpc>();
	}

	// a finger held and dragged: down at the first point, then moved to each next one, one frame each
	protected static void drag(int finger, params Vector2[] points)
	{
		Input.AddTouch(finger, points[0], TouchPhase.Began);
		Engine.Frame();
		for (int i = 1; i < points.Length; i++) {
			Input.AddTouch(finger, points[i], TouchPhase.Moved);
			Engine.Frame();
		}
	}

	// a tap on a scene object where the game's camera shows it (SwipeLook casts its ray there); one low on the screen,
	// below the look area, is looked down at first
	protected static void tap(GameObject obj)
	{
		if (Camera.main.WorldToScreenPoint(obj.GetComponent<Collider>().bounds.center).y < Screen.height * 0.25f) lookDown();
		tap((Vector2)Camera.main.WorldToScreenPoint(obj.GetComponent<Collider>().bounds.center));
	}

	// a swipe down the look area: the camera looks down at what lies on the ground before the player
	protected static void lookDown()
	{
		Vector2 q = new Vector2(800f, 360f);
		drag(2, q, q + new Vector2(0f, -40f), q + new Vector2(0f, -80f), q + new Vector2(0f, -120f));
		Input.AddTouch(2, q + new Vector2(0f, -120f), TouchPhase.Ended, 0);
		Engine.Frames(10);
	}

	// the player's thumb on the stick, pushed by the offset (up: ahead, right: to his right) until the condition holds
	protected static bool walk(Vector2 push, Func<bool> until, int maxFrames = 300)
	{
		Vector2 stick = new Vector2(200f, 150f);
		Input.AddTouch(1, stick, TouchPhase.Began);
		Engine.Frame();
		bool done = Host.Boot.runUntil(() => { Input.AddTouch(1, stick + push, TouchPhase.Moved); return until(); }, maxFrames);
		Input.AddTouch(1, stick, TouchPhase.Ended, 0);
		Engine.Frame();
		return done;
	}

	// the player comes into a trigger the test built (anywhere): it is put where he stands, after a frame away from
	// him so that he enters it anew, and the engine's physics step sends OnTriggerEnter
	protected static void enterTrigger(string objName)
	{
		Transform t = GameObject.Find(objName).transform;
		t.position = player.myTransform.position + Vector3.up * 100f;
		Engine.Frame();
		t.position = player.myTransform.position;
		Engine.Frame();
	}

	// the model plays the animation on the layer
	protected static bool playing(GameModel model, string anim, int layer)
	{
		return model.getModelAnimation().IsPlaying(anim) && model.getModelAnimation()[anim].layer == layer;
	}

	// a place on the ground plan
	protected static Vector2 flat(Vector3 v) { return new Vector2(v.x, v.z); }
}
