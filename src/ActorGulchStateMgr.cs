/*
 * Runs a melee enemy with an extra area attack. The attack plays a special animation, shakes the
 * camera and drops pooled projectiles from above where the player stood. Init creates the
 * projectile pool, registers CUSTOM_ATTACK1, and adds it to the weighted combat choices next to
 * the standard melee weights.
 */
using UnityEngine;
using System.Collections;

public class ActorGulchStateMgr : ActorMeleeEnemyStateMgr {

	public GameObject prefabSpecial;
	
	public override void onGameInit (InitLevel level) {
		if ( level == InitLevel.THREE) {
			initStateRoutines();
			//add state routines
			dictStateRoutine.Add(ActorState.StateId.CUSTOM_ATTACK1, new ActorState("customAttack1") );
			
			// autoExpand lets the pool grow past its initial objects, since each special attack
			// retrieves six.
			ObjectPool objPool = ObjectPoolMgr.instance.createObjectPool(prefabSpecial.name,prefabSpecial,4);
			objPool.autoExpand = true;
			objPool.reset();
			//init combat stats
			actorController.seekPos = m_actor.myTransform.position;
			StateWeightInfo stateInfo = null;
			combatStateWeightInfoMgr = new StateWeightInfoMgr();
			combatStateWeightInfoMgr.addInfo ( new StateWeightInfo ( ActorState.StateId.LUNGE, meleeStateInfo.lungeWeight));
			combatStateWeightInfoMgr.addInfo ( new StateWeightInfo ( ActorState.StateId.FLURRY, meleeStateInfo.flurryWeight));
			combatStateWeightInfoMgr.addInfo ( new StateWeightInfo ( ActorState.StateId.DEFEND, meleeStateInfo.defendWeight));
			
			stateInfo = new StateWeightInfo ( ActorState.StateId.CIRCLE_LEFT, meleeStateInfo.dodgeWeight/2);
			stateInfo.minStateInterval = meleeStateInfo.dodgeMinInterval;
			combatStateWeightInfoMgr.addInfo ( stateInfo );
			
			stateInfo = new StateWeightInfo ( ActorState.StateId.CIRCLE_RIGHT, meleeStateInfo.dodgeWeight/2);
			stateInfo.minStateInterval = meleeStateInfo.dodgeMinInterval;
			combatStateWeightInfoMgr.addInfo ( stateInfo );
				
			// Weight 30 is relative to the other entries' weights. The 4 second minimum keeps the
			// special from repeating back to back.
			stateInfo = new StateWeightInfo ( ActorState.StateId.CUSTOM_ATTACK1, 30);
			stateInfo.minStateInterval = 4.0f;
			combatStateWeightInfoMgr.addInfo ( stateInfo );
			
			//start state routine
			actorController.seekPos = m_actor.myTransform.position;
			homePos = transform.position;
			readyState();
			
			//collision layers
			gameObject.layer = MyGameMgr.LAYER_ENEMY;
			effectLayerList.addLayer(MyGameMgr.LAYER_PLAYER);
			effectLayerList.addLayer(MyGameMgr.LAYER_FRIENDLY);
			m_actor.asNpc().equipMelee();
		}
	}
	
	
	protected IEnumerator customAttack1() {
		// The actor is held in place for the duration of the special attack.
		actorController.seekPos = m_actor.myTransform.position;
		AnimGroup attackGrp = m_actor.getModel().getModelDef().getGroup( ItemDefWeapon.ANIM_GROUP_RANGE_SPECIAL);
		// The special animation is played once on a layer two above the default attack layer.
		attackGrp.configure ( m_actor.getModel(), GameModel.DEFAULT_ATTACK_LAYER +2, WrapMode.Once);
		AnimConfig anim = attackGrp.getNextAnim();
		print ("Gulch special attack");
		
		// The player position is captured before the wind-up wait, so projectiles land where the
		// player stood when the attack began, not at release.
		Vector3 targetPos = GameActorPlayer.instance.myTransform.position;
				
		AnimationState animState = m_actor.getModel().queueAnimation( anim.name);
		yield return new WaitForSeconds(anim.releaseTime);
		
		CameraMgr.instance.shakeCamera(m_actor.myTransform.position,70.0f, 1.0f);
		
		GameObject currentProj = null;
		currentProj = ObjectPoolMgr.instance.retrieveObject(prefabSpecial.name);
		// The first projectile sits straight above the captured point, 20 to 24 units up. The next
		// five are also scattered within an 8-unit sphere around that spot.
		currentProj.transform.position = targetPos + Random.Range(20.0f,24.0f) * Vector3.up;
		for ( int i = 0; i < 5; i++) {
			currentProj = ObjectPoolMgr.instance.retrieveObject(prefabSpecial.name);
			currentProj.transform.position = targetPos + Random.Range (20.0f, 24.0f) * Vector3.up  + 8.0f*Random.insideUnitSphere; 
		}
		
		// A 2 second recovery passes before the next state is chosen.
		yield return new WaitForSeconds(2);

		
		
		//do next state
		readyState();
	}
}
