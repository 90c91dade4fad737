// GUI jobs: taps go in through the stand-in's Input at an element's screen position (the GUI camera's
// WorldToScreenPoint) and SimpleGUI's own hit-testing; controllers through InControl.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class GuiTests : GameTest
{
	static T find<T>(string path) where T : Component
	{
		return GameObject.Find(path).GetComponent<T>();
	}

	static bool shown(string path)
	{
		return find<SimpleGUIElement>(path).isEnabled;
	}

	// a finger down on the element in one frame and up in the next, as a player's tap
	static void tap(SimpleGUIElement elem)
	{
		Vector2 pos = SimpleGUI.instance.getCamera().WorldToScreenPoint(elem.transform.position);
		Input.AddTouch(0, pos, TouchPhase.Began);
		Engine.Frame();
		Input.AddTouch(0, pos, TouchPhase.Ended, 1);
		Engine.Frame();
	}

	static void tap(string path) { tap(find<SimpleGUIElement>(path)); }

	static void startGui()
	{
		System.Reflection.Assembly.Load("Game");
		Engine.resourcesPath = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
		Engine.sceneBuilder = Host.Scenes.build;
		GameObject cam = new GameObject("Main Camera");
		cam.AddComponent<Camera>();
		cam.tag = "MainCamera";
		UnityEngine.Object.DontDestroyOnLoad(cam);
		Engine.LoadScene("StartGame");
		Engine.Frames(5);
		SimpleGUI.instance.hideAllElements(true);
	}

	[Fact]
	public void J02_MenuButtonShowsItsTagsAndConfirmAnswers()
	{
		startGui();
		SimpleGUI.instance.showOnlyElementsWithTag("GuiMainMenu");

		tap("SimpleGUI/GuiMainMenu/BtnLoadGame");
		Assert.True(shown("SimpleGUI/GuiLoadGame/GameList"));
		Assert.False(shown("SimpleGUI/GuiMainMenu"));

		tap("SimpleGUI/GuiLoadGame/BtnBack");
		Assert.True(shown("SimpleGUI/GuiMainMenu"));

		tap("SimpleGUI/GuiMainMenu/BtnQuit");
		Assert.True(shown("SimpleGUI/GuiConfirm/BtnOK"));
		tap("SimpleGUI/GuiConfirm/BtnCancel");
		Assert.False(shown("SimpleGUI/GuiConfirm/BtnOK"));
		Assert.False(Engine.quitRequested);

		tap("SimpleGUI/GuiMainMenu/BtnQuit");
		tap("SimpleGUI/GuiConfirm/BtnOK");
		Assert.True(Engine.quitRequested);
		Assert.Empty(Engine.errors);
	}
}
