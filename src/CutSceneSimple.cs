/*
 * Builds a scene from its own hierarchy: every active object carrying a CutSceneEventSimple,
 * including this one, adds events sorted by object name. Optional default final events fade,
 * restore the camera and delay. When done it can hide GUI and show the game GUI, stop the camera
 * animation, hide depth of field and travel to travelToLocId.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu ("CutScenes/CutSceneSimple")]
public class CutSceneSimple : CutScene {

	public string travelToLocId;
	public bool addDefaultFinalEvents;
	public bool showGameGuiWhenDone = true;
	public bool hideAllGuiElementsWhenDone = true;
	

	public static int CompareObjects(GameObject obj1, GameObject obj2) {
		return obj1.name.CompareTo(obj2.name);
	}


	
	protected override void onBeginCutScene() {
		
		hideGameGui();
		GameActorPlayer.instance.stopMovement();

		Transform[] tArrayChildren = gameObject.GetComponentsInChildren<Transform>();
		List<GameObject> listChildren = new List<GameObject>();
		
		for (int i = 0; i < tArrayChildren.Length; i++) {
			
			if (tArrayChildren[i].gameObject.activeInHierarchy && tArrayChildren[i].GetComponent<CutSceneEventSimple>() != null) {
				listChildren.Add(tArrayChildren[i].gameObject);
			}
		}
		
		// Names compare as strings, not numbers. For example, "10 Move" sorts before "2 Talk", so
		// zero-padded prefixes keep a chosen order.
		listChildren.Sort(CompareObjects);
		
		foreach (GameObject child in listChildren) {
		
			CutSceneEventSimple[] evss = child.GetComponents<CutSceneEventSimple>();
		
			for (int i = 0; i < evss.Length; i++) {
				
				
				CutSceneEvent evt = evss[i].createEvent();
				
				if (evt != null) {
					// The lists are not cleared here, so a rerun adds to whatever earlier events
					// remain unless a subclass clears them.
					addEvent( evt );
				}
				
			}
			
		}
		
		if (addDefaultFinalEvents) {
			addFinalEvent(EvtFade.create(1.0f, false, "CamControl"));
			addFinalEvent(EvtCameraModeRestore.create());
			addFinalEvent(EvtDelay.create(0.3f));
		}
		
		onBeginCutSceneSimple();
		
	}
	
	
	protected virtual void onBeginCutSceneSimple() {
		
	}
	
	
	protected override void onEndCutScene() {
		
		// All elements are hidden before the game GUI is shown, so with both flags set only the
		// game GUI stays visible.
		if (hideAllGuiElementsWhenDone) {
			SimpleGUI.instance.hideAllElements(true);
		}
		
		if (showGameGuiWhenDone) {
			showGameGui();
		}
		
		if (Camera.main.gameObject.GetComponent<Animation>() != null) {
			Camera.main.gameObject.GetComponent<Animation>().Stop();
		}
		
		MyGameMgr.getInstance().objImageEffectMgr.SendMessage("onHideDepthOfField");
		
		
		if (travelToLocId != null) {
			LocationDef ldef = LocationDefMgr.getLocationDef(travelToLocId);
			if (ldef != null) {
				MyGameMgr.getInstance().travelToLocation(ldef, 1.0f);
			}
		}
	
	}
	
	
}
