/*
 * Main menu backdrop: hides all GUI on Start and always agrees to start. It puts the free camera
 * at "CameraPosition" and shows the ad GUI if an ad is due, otherwise the full menu when saves
 * exist, else the simple menu.
 */
using UnityEngine;

[AddComponentMenu ("CutScenes/CutSceneMenu")]
public class CutSceneMenu : CutScene {

	void Start() {
		SimpleGUI.instance.hideAllElements();
	}

	public override bool shouldStart() {
		return true;
	}
	
	protected override void onBeginCutScene() {
	
		hideGameGui();
		
		addEvent(EvtCameraMode.create( CameraMgr.Mode.Free ));
		addEvent(EvtCameraPosition.create("CameraPosition"));

		
		
		if (AdMgr.instance.needAdWatch) {
			addEvent(EvtShowGui.create(MyGameMgr.TAG_GUI_AD, true));
			
		} else if (MainMenuInit.instance.hasSaves) {
			addEvent(EvtShowGui.create(MyGameMgr.TAG_GUI_MAIN_MENU, true));
		} else {
			addEvent(EvtShowGui.create(MyGameMgr.TAG_GUI_MAIN_MENU_SIMPLE, true));
		}

	}
	
	
	protected override void onEndCutScene() {
		
	}
	
}
