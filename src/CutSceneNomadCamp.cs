/*
 * Replayable scene gated only by start conditions, logging each check's result. Ending resets to
 * WAITING and clears both lists.
 */
using UnityEngine;

[AddComponentMenu ("CutScenes/CutSceneNomadCamp")]
public class CutSceneNomadCamp : CutSceneSimple {

	public override bool shouldStart() {
		
		bool conds = isStartConditionsMet();
		
		print("Nomad camp conditions met: " + conds);
		
		return conds;
	}
	
	protected override void onEndCutScene() {
		state = CutSceneState.WAITING;
		
		listEvents.Clear();
		listFinalEvents.Clear();
		
		showGameGui();
	}
}
