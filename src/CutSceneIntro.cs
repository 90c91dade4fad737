/*
 * Opening camera pan: puts the free camera at "ViewStart" and builds a "pan" animation on the main
 * camera through "Intro1" and "Intro2". It plays the animation and waits one second, then switches
 * the camera to third-person and shows the game GUI.
 */
using UnityEngine;

[AddComponentMenu ("CutScenes/CutSceneIntro")]
public class CutSceneIntro : CutScene {

	protected override void onBeginCutScene() {
	
		hideGameGui();
		
		addEvent(EvtCameraMode.create( CameraMgr.Mode.Free ));
		addEvent(EvtCameraPosition.create("ViewStart"));
		
		
		EvtCreateMultiAnimation evtAnim = EvtCreateMultiAnimation.create("pan", Camera.main.gameObject, false, false);
		
		evtAnim.addDestKey(GameObject.Find("Intro1"), 2.0f);
		evtAnim.addDestKey(GameObject.Find("Intro2"), 4.0f);
		
		addEvent(evtAnim);
		addEvent(EvtPlayAnimation.create("pan", Camera.main.gameObject, false, 0, 1f, WrapMode.Once, false));
		
		
		addEvent(EvtDelay.create(1.0f));

	}
	
	
	
	protected override void onEndCutScene() {
	
		CameraMgr.instance.cameraModeId = CameraMgr.Mode.Third;
		
		showGameGui();
	}
}
