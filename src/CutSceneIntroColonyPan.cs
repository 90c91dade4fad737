//===============================================================
//  CutSceneIntroColonyPan
//===============================================================

using UnityEngine;

/// <summary>
/// Simple hierarchy-built scene that travels to another location once it completes.
/// </summary>
[AddComponentMenu ("CutScenes/CutSceneIntroColonyPan")]
public class CutSceneIntroColonyPan : CutSceneSimple {


	/// <summary>
	/// Receives MSG_CUT_SCENE_COMPLETE, sent by runCutScene after the scene finishes.
	/// </summary>
	public void notifyCutSceneComplete() {
		MyGameMgr.getInstance().travelToLocation(LocationDefMgr.getLocationDef("GovernorOfficeIntro"), 1);
	}
}
