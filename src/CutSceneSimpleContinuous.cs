/*
 * Rechecks the start rules on every physics step the player stays inside, not only on entry.
 */
using UnityEngine;

public class CutSceneSimpleContinuous : CutSceneSimple {

	void OnTriggerStay(Collider other) {
		if (other.gameObject.layer != MyGameMgr.LAYER_PLAYER) {
			return;
		}
		
		checkShouldStart();
	}
}
