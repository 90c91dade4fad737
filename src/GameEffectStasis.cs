/*
 * Freezes a hit actor in a stasis field. A projectile spawned from the effect's particle reports
 * hits to onTriggerEffectActor. That method skips shielded actors, wraps the target in a pooled
 * particle sized to its height, ragdolls it for five seconds and holds off its next attack for
 * eight.
 */
using System;
using UnityEngine;

public class GameEffectStasis : GameEffect {
	
	public GameEffectStasis() {
		
	}
	
	
	public override bool onActivate() {
		return false;		
	}
	
	protected override void onParticleCreate(GameObject objParticle, String particleTag) {
		GameEffectProjectileTrigger projectile = objParticle.GetComponent<GameEffectProjectileTrigger>();
		if (projectile != null) {
			projectile.configure(srcActor, this);
			projectile.onActivate();	
		}
	}
	
	public override bool payCostActivate() {
		return srcActor.payManaCost(srcActor.getManaCost(4f));
	}
	
	public override void onTriggerEffectActor(GameActor actor) {
		if (actor.hasEnergyShield()) {
			return;
		}
		
		GameObject objParticle = ObjectPoolMgr.instance.retrieveAutoObject(ParticleDef.RESOURCE_BASE+sData);
		objParticle.transform.position = actor.myTransform.position+Vector3.up;
		objParticle.transform.rotation = Quaternion.Euler(0f,actor.myTransform.rotation.eulerAngles.y,0f);
		objParticle.transform.localScale = Vector3.one*actor.getCharacterController().height;
		// Gives the particle transform to the actor as tMovePhysics, and its Bouncer starts from
		// the spawn point.
		actor.tMovePhysics = objParticle.transform;
		objParticle.GetComponent<Bouncer>().setBasePosition(objParticle.transform.position);
		actor.setKnockdownTime (Time.time);
		
		actor.setRagdoll(true);
		float t = 5f;
		// Ragdoll turns on now and is set to turn off after t, the same moment the particle goes
		// back to the pool.
		actor.setRagdoll(false, t);
		actor.timerAttack.setMinDelayFromNow(t+3f);
		
		ObjectPoolMgr.instance.returnObject(objParticle, t);
	}
	

}
