using UnityEngine;

[AddComponentMenu ("CutScenes/CutSceneIntroOffice")]
public class CutSceneIntroOffice : CutSceneSimple {

	public override bool shouldStart() {
		// don't start if we're already running a cut scene. fading out will be flagged instead
		if ( !CutScene.cutSceneIsRunning ) {
			return true;
		}
		
		return false;
	}
	
	public void notifyCutSceneComplete() {
		MyGameMgr.getInstance().travelToLocation(LocationDefMgr.getLocationDef("ApartmentStart"), 0.5f);
	}
}
