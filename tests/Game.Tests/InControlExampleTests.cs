// J55: InControl's bundled example scenes, opened as the host opens them (its first-scene argument), run on the
// InControl stand-in: a gamepad is attached, its controls are set, and the examples' cubes turn, change colour and
// move, and the interface focus follows the direction pad.
using System;
using InControl;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class InControlExampleTests : IDisposable
{
	readonly InputDevice pad = new InputDevice("Test Gamepad");
	readonly float stateThreshold = TwoAxisInputControl.StateThreshold;

	public InControlExampleTests()
	{
		InputManager.AttachDevice(pad);
	}

	public void Dispose()
	{
		InputManager.DetachDevice(pad);
		TwoAxisInputControl.StateThreshold = stateThreshold;
	}

	// the example scene opened as the host's first scene; the object of that name in it
	static GameObject open(string scene, string name = "Cube")
	{
		Host.Boot.start(scene);
		return GameObject.Find(name);
	}

	// 500 degrees per second at full stick, one frame of 1/30 s.
	const float FrameTurn = 500f / 30f;

	[Fact]
	public void BasicExampleTurnsCubeWithLeftStick()
	{
		var obj = open("BasicExample");

		pad.LeftStickX.UpdateWithValue(1f);
		Engine.Frames(2);

		Assert.Equal(2 * FrameTurn, Vector3.Angle(Vector3.forward, obj.transform.forward), 2);
		Assert.True(obj.transform.forward.x < 0f);
	}

	[Fact]
	public void CustomProfileExampleColoursCubeAndScrollsItAway()
	{
		var obj = open("CustomProfileExample");

		pad.Action2.UpdateWithValue(1f);
		pad.GetControl(InputControlType.ScrollWheel).UpdateWithValue(1f);
		pad.RightStickY.UpdateWithValue(1f);
		Engine.Frame();

		Assert.Equal(Color.red, obj.GetComponent<Renderer>().material.color);
		Assert.Equal(25f / 30f, obj.transform.position.z, 3);
		Assert.Equal(FrameTurn, Vector3.Angle(Vector3.up, obj.transform.up), 2);
	}

	[Fact]
	public void GyroExampleTurnsCubeWithLeftStickAfterCalibrating()
	{
		var obj = open("GyroExample");

		pad.LeftStickY.UpdateWithValue(-1f);
		Engine.Frames(4);

		Assert.Equal(4 * FrameTurn, Vector3.Angle(Vector3.up, obj.transform.up), 2);
	}

	[Fact]
	public void MultiplayerExampleGivesEachCubeItsOwnDevice()
	{
		var second = new InputDevice("Second Gamepad");
		InputManager.AttachDevice(second);
		try
		{
			open("MultiplayerExample");
			var cubes = new GameObject[4];
			for (var i = 0; i < 4; i++)
			{
				cubes[i] = GameObject.Find("Player" + (i + 1));
			}

			second.Action1.UpdateWithValue(1f);
			second.DPadX.UpdateWithValue(1f);
			Engine.Frame();

			Assert.Equal(Color.white, cubes[0].GetComponent<Renderer>().material.color);
			Assert.Equal(0f, Vector3.Angle(Vector3.forward, cubes[0].transform.forward), 2);
			Assert.Equal(Color.green, cubes[1].GetComponent<Renderer>().material.color);
			Assert.Equal(FrameTurn, Vector3.Angle(Vector3.forward, cubes[1].transform.forward), 2);
			Assert.Equal(new Color(1f, 1f, 1f, 0.2f), cubes[2].GetComponent<Renderer>().material.color);
		}
		finally
		{
			InputManager.DetachDevice(second);
		}
	}

	[Fact]
	public void TouchExampleColoursAndTurnsCubeFromActiveDevice()
	{
		var obj = open("TouchExample");

		pad.Action3.UpdateWithValue(1f);
		pad.DPadX.UpdateWithValue(-1f);
		Engine.Frame();

		Assert.Equal(Color.blue, obj.GetComponent<Renderer>().material.color);
		Assert.True(obj.transform.forward.x > 0f);

		pad.Action3.UpdateWithValue(0f);
		Engine.Frame();

		Assert.Equal(Color.white, obj.GetComponent<Renderer>().material.color);
	}

	[Fact]
	public void InterfaceMovementFocusStepsOncePerDirectionPress()
	{
		var manager = open("InterfaceMovement", "Buttons").GetComponent<InterfaceMovement.ButtonManager>();
		var buttons = manager.GetComponentsInChildren<InterfaceMovement.Button>();
		var focus = GameObject.Find("Buttons/Focus");

		// Below the 0.7 threshold the manager sets, the pad does not count as pressed.
		pad.DPadX.UpdateWithValue(0.6f);
		Engine.Frame();
		Assert.Same(buttons[0], manager.focusedButton);

		// Held for several frames, one press moves focus one step.
		pad.DPadX.UpdateWithValue(1f);
		Engine.Frames(3);
		Assert.Same(buttons[1], manager.focusedButton);

		pad.DPadX.UpdateWithValue(0f);
		Engine.Frame();
		pad.DPadX.UpdateWithValue(-1f);
		Engine.Frame();
		Assert.Same(buttons[0], manager.focusedButton);
		Assert.True(focus.transform.position.x > 0f);
	}
}
