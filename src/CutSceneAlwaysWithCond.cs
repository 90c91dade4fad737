using UnityEngine;

[AddComponentMenu ("CutScenes/CutSceneAlwaysWithCond")]
public class CutSceneAlwaysWithCond : CutSceneSimple {

	public override bool shouldStart() {
		// don't start if we're already running a cut scene. fading out will be flagged instead
		if ( CutScene.cutSceneIsRunning ) {
			return false;
		}
		
		return isStartConditionsMet();
	}
}
