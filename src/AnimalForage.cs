/*
 * Every three seconds, if the game was in PLAY when this component started, sets the actor's move
 * animation group to "MoveForage" while its state is ROAM and to the default group in any other
 * state.
 */
using UnityEngine;
using System.Collections;

public class AnimalForage : MonoBehaviour {

	protected ActorStateMgr stateMgr;


	// Use this for initialization
	void Start () {
	
		if (MyGameMgr.globalState != MyGameMgr.GlobalState.PLAY) {
			return;
		}
		
		stateMgr = GetComponent<ActorStateMgr>();
		
		StartCoroutine(updateForage());
	}
	
	protected IEnumerator updateForage() {
		
		while (true) {
			yield return new WaitForSeconds(3.0f);
			
			if (stateMgr.getCurrentStateId() == ActorState.StateId.ROAM) {
				stateMgr.getActor().getModel().setCurrentAnimMoveGroup("MoveForage");
				
			} else {
				stateMgr.getActor().getModel().setCurrentAnimMoveGroup(GameModel.ANIM_GROUP_MOVE_DEFAULT); 
			}
		}
		
	}
}
