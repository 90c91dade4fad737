using UnityEngine;

[AddComponentMenu ("CutScenes/CutSceneAlways")]
public class CutSceneAlways : CutSceneSimple {

	public override bool shouldStart() {
		// don't start if we're already running a cut scene. fading out will be flagged instead
		if ( !CutScene.cutSceneIsRunning ) {
			return true;
		}
		
		return false;
	}
}
