/*
 * Replayable whenever start conditions hold, ignoring achievements; ending resets to WAITING and
 * clears both event lists.
 */
using UnityEngine;

[AddComponentMenu ("CutScenes/CutSceneLadyFalls")]
public class CutSceneLadyFalls : CutSceneSimple {

	public override bool shouldStart() {
		return isStartConditionsMet();
	}
	
	protected override void onEndCutScene() {
		state = CutSceneState.WAITING;
		
		listEvents.Clear();
		listFinalEvents.Clear();
		
		showGameGui();
	}
}
