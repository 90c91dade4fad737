/*
 * Debug overlay that runs each LateUpdate once InputHandler exists. It builds a text with the
 * active InControl device, the input mode, the controller type and level, the joystick names and,
 * when a controller is present, every mapped axis and button value. The text goes to this object's
 * GUIText every frame and to the console at most once per second. DontDestroyOnLoad keeps the
 * overlay across scene loads.
 */
using UnityEngine;

public class DebugControllerInput : MonoBehaviour {
	protected float timeNextUpdate;
	protected float timeLastPrint;
	
	string[] joysticks;
	void Awake () {
		DontDestroyOnLoad(gameObject);
	}
	
	void LateUpdate() {
		
		if (InputHandler.instance == null) {
			return;
		}
		
		var txt = string.Empty;
		txt += "ActiveDevice: " + InControl.InputManager.ActiveDevice.Name + "\n";
		txt += "InputMode: " + InputHandler.inputMode.ToString() + "\n";
		txt += "ControllerType: " + InputHandler.controllerType.ToString() + "\n";
		txt += "ControllerLevel: " + InputHandler.controllerLevel.ToString() + "\n";
		
		joysticks = Input.GetJoystickNames();
		for (var i=0; i < joysticks.Length; ++i) {
			txt += "Joystick: " + joysticks[i] + "\n";
		}
		
		if (InputHandler.hasController && InputHandler.controllerType != InputHandler.InputControllerType.None) {

			// Relies on the ControllerInput enum order: axes run from LStickX to RTrigger and
			// buttons from LBumper to BtnOther8.
			for (var i=InputHandler.ControllerInput.LStickX; i <= InputHandler.ControllerInput.RTrigger; ++i) {
				txt += getAxisTxt(i);			
			}
			
			for (var i=InputHandler.ControllerInput.LBumper; i <= InputHandler.ControllerInput.BtnOther8; ++i) {
				txt += getBtnTxt(i);
			}
		}
		
		
		GetComponent<GUIText>().text = txt;
		
		if (Time.time - timeLastPrint > 1f) {	//once per sec.
			timeLastPrint = Time.time;
			print (txt);
		}
	}
	
	protected string getAxisTxt(InputHandler.ControllerInput inp) {
		var txt = string.Empty;
		
		// Axes with no mapping add nothing to the text.
		if (!InputHandler.instance.mapControllerInput.ContainsKey(inp)) {
			return txt;
		}
		
		// Each axis line shows the raw, discrete and interval-discrete readings, in that order.
		txt += "" + inp.ToString() + ": " + InputHandler.instance.mapControllerInput[inp].getAxis() + " : " + InputHandler.instance.mapControllerInput[inp].getAxisDiscrete() + " : " + InputHandler.instance.mapControllerInput[inp].getAxisDiscreteWithInterval() + "\n";
		
		
		return txt;
	}
	
	protected string getBtnTxt(InputHandler.ControllerInput inp) {
		var txt = string.Empty;
		txt += "" + inp.ToString() + ": " + InputHandler.instance.mapControllerInput[inp].getButton() + "\n";
		return txt;
	}
	
}
