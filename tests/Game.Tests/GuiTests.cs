// GUI rules the jobs rest on (the jobs themselves are in GuiJobTests): taps go in through the stand-in's Input at an element's screen position (the GUI camera's
// WorldToScreenPoint) and SimpleGUI's own hit-testing; controllers through InControl.
using System;
using InControl;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class GuiTests : GameTest
{
	// a GUI of its own: the camera SimpleGUI measures the screen with, the SimpleGUI root and the given elements
	static void buildGui(string elements)
	{
		System.Reflection.Assembly.Load("Game");
		Engine.resourcesPath = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
		Engine.Build(() => PrefabText.Build("Main Camera: Camera, GameObject(tag=MainCamera)\nSimpleGUI: SimpleGUI\n" + elements, false));
		Engine.Frames(4);
	}

	[Fact]
	public void ButtonTakesTapsInsideItsQuadOnlyAndNoneWhileHidden()
	{
		buildGui("SimpleGUI/Btn: SimplePushButton(relPos=0.4 0.4; size=0.2 0.1; sizeIsScreenRel=true), BtnQuit");
		SimplePushButton btn = find<SimplePushButton>("SimpleGUI/Btn");

		// a 0.2 x 0.1 screen quad whose upper-left corner is at 40% of the screen: 256 x 72 pixels
		Assert.Equal(512f, btn.r.left, 1);
		Assert.Equal(256f, btn.r.getWidth(), 1);
		Assert.Equal(72f, btn.r.getHeight(), 1);

		tap(new Vector2(btn.r.left - 2f, btn.r.bottom + 10f));
		Assert.False(Engine.quitRequested);
		btn.hide(true);
		tap(btn);
		Assert.False(Engine.quitRequested);
		Assert.False(btn.getMeshRenderer().enabled);
		btn.show(true);
		tap(new Vector2(btn.r.left + 2f, btn.r.bottom + 10f));
		Assert.True(Engine.quitRequested);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void VirtualStickFollowsOnlyTheFingerThatGrabbedItInItsArea()
	{
		buildGui("SimpleGUI/Stick: VirtualStick(relPos=0 0.5; relSize=0.4 0.5; radiusRel=0.1)");
		VirtualStick stick = find<VirtualStick>("SimpleGUI/Stick");
		Vector2 start = new Vector2(200f, 150f);

		// a finger put down outside its area and moved onto it is not taken
		Input.AddTouch(0, new Vector2(700f, 150f), TouchPhase.Began);
		Engine.Frame();
		Input.AddTouch(0, new Vector2(600f, 150f), TouchPhase.Moved);
		Engine.Frame();
		Assert.False(stick.isGrabbed);
		Input.AddTouch(0, new Vector2(600f, 150f), TouchPhase.Ended, 0);

		Input.AddTouch(3, start, TouchPhase.Began);
		Engine.Frame();
		Assert.True(stick.isGrabbed);
		Assert.Equal(0f, stick.power);

		// half the radius (72 px of 720) up: forward at half power; past the area's edge it still follows
		Input.AddTouch(3, start + new Vector2(0f, 36f), TouchPhase.Moved);
		Engine.Frame();
		Assert.Equal(0.5f, stick.power, 3);
		Assert.Equal(1f, stick.vDir.y, 3);
		Input.AddTouch(3, new Vector2(900f, 150f), TouchPhase.Moved);
		Engine.Frame();
		Assert.Equal(1f, stick.power);
		Assert.Equal(1f, stick.vDir.x, 3);

		Input.AddTouch(3, new Vector2(900f, 150f), TouchPhase.Ended, 0);
		Engine.Frame();
		Assert.False(stick.isGrabbed);
		Assert.Equal(Vector2.zero, stick.vDir);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TileIsSelectedByTheBoundsOfTheObjectItShows()
	{
		string box = "MeshFilter(sharedMesh.vertices=-0.5 -0.5 -0.5|0.5 0.5 0.5), MeshRenderer";
		buildGui("SimpleGUI/Tiles: SimpleGUIContainer(relPos=0.1 0.1; relSize=0.5 0.5; layoutMode=HORIZONTAL; enableSelection=true)\n"
			+ "SimpleGUI/Tiles/A: SimpleObject(myObject=@SimpleGUI/Tiles/A/Model)\nSimpleGUI/Tiles/A/Model: " + box + "\n"
			+ "SimpleGUI/Tiles/B: SimpleObject(myObject=@SimpleGUI/Tiles/B/Model)\nSimpleGUI/Tiles/B/Model: " + box + "\n"
			+ "SimpleGUI/Tiles/Empty: SimpleObject");
		SimpleGUIContainer tiles = find<SimpleGUIContainer>("SimpleGUI/Tiles");
		SimpleObject b = find<SimpleObject>("SimpleGUI/Tiles/B");

		// one world unit of the 10-unit-high GUI view is 72 pixels
		Assert.Equal(72f, b.r.getHeight(), 1);
		tap(b);
		Assert.Same(b, tiles.getSelection());

		// an emptied tile has no area left: a tap where its model was selects nothing
		Vector2 at = screenPos(b.transform.position);
		b.setObject(null);
		tap(at);
		Assert.Null(tiles.getSelection());
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void VirtualStickTakesTheLeftStickWhileNoFingerHoldsIt()
	{
		buildGui("SimpleGUI/Stick: VirtualStick(relPos=0 0.5; relSize=0.4 0.5; radiusRel=0.1)");
		VirtualStick stick = find<VirtualStick>("SimpleGUI/Stick");
		InputDevice pad = new InputDevice("Gamepad");
		InputManager.AttachDevice(pad);
		pad.LeftStickX.UpdateWithValue(-0.6f);
		Engine.Frames(2);
		Assert.Equal(-1f, stick.vDir.x, 3);
		Assert.Equal(0.6f, stick.power, 3);
		Assert.False(stick.isGrabbed);

		// a finger on the stick wins over the controller
		Input.AddTouch(0, new Vector2(200f, 150f), TouchPhase.Began);
		Engine.Frame();
		Input.AddTouch(0, new Vector2(200f, 186f), TouchPhase.Moved);
		Engine.Frame();
		Assert.Equal(1f, stick.vDir.y, 3);
		Assert.Equal(0.5f, stick.power, 3);
	}

	// the left stick pushed sideways and let go, the given number of times
	static void pushStickX(InputDevice pad, float x, int times)
	{
		for (int i = 0; i < times; i++) {
			pad.LeftStickX.UpdateWithValue(x);
			Engine.Frames(2);
			pad.LeftStickX.UpdateWithValue(0f);
			Engine.Frames(2);
		}
	}

	// the given number of push buttons of the given screen-relative size in a container
	static string buttons(string container, int count, string size)
	{
		string lines = "";
		for (int i = 0; i < count; i++) {
			lines += "\nSimpleGUI/" + container + "/B" + i + ": SimplePushButton(size=" + size + "; sizeIsScreenRel=true)";
		}
		return lines;
	}

	// a scrollable row keeps the button the controller selects in sight: the row moves left until that button stands
	// where the first one stood, and back
	[Fact]
	public void ScrollableRowMovesTheControllersSelectionToWhereTheFirstButtonStood()
	{
		buildGui("SimpleGUI/Row: SimpleGUIContainer(relPos=0.1 0.1; relSize=0.5 0.2; layoutMode=HORIZONTAL; scrollable=true; enableSelection=true; controlAxis=LStickX)" + buttons("Row", 6, "0.2 0.1"));
		SimpleGUIContainer row = find<SimpleGUIContainer>("SimpleGUI/Row");
		float start = row.transform.position.x;
		InputDevice pad = new InputDevice("Gamepad");
		InputManager.AttachDevice(pad);
		pushStickX(pad, 1f, 4);
		Assert.Equal(3, row.getSelectionIndex());
		Assert.Equal(row.layoutStartX, row.getSelection().transform.position.x, 3);
		// back to the first: the row goes back to its start, no further
		pushStickX(pad, -1f, 3);
		Assert.Equal(0, row.getSelectionIndex());
		Assert.Equal(start, row.transform.position.x);
		Assert.Empty(Engine.errors);
	}

	// a scrollable grid is dragged up as far as its rows reach below it
	[Fact]
	public void ScrollableGridIsDraggedUpOverItsRows()
	{
		buildGui("SimpleGUI/Grid: SimpleGUIContainer(relPos=0.1 0.1; relSize=0.5 0.2; layoutMode=GRID; gridSize=4; scrollable=true)" + buttons("Grid", 12, "0.1 0.1"));
		SimpleGUIContainer grid = find<SimpleGUIContainer>("SimpleGUI/Grid");
		float start = grid.transform.position.y;
		Vector2 at = grid.r.getCenter();
		drag(0, at, at + new Vector2(0f, 30f), at + new Vector2(0f, 60f), at + new Vector2(0f, 90f));
		Input.AddTouch(0, at + new Vector2(0f, 90f), TouchPhase.Ended);
		Engine.Frames(60);
		Assert.InRange(grid.transform.position.y, start + 0.1f, start + grid.layoutSizeY);
		Assert.Empty(Engine.errors);
	}
}
