/*
 * Starts the player's power attack when the caster is a living player; it costs mana and needs a
 * melee weapon. Particles tagged "Ravensword" appear only while the player has that sword
 * equipped. They become free-standing ground projectiles that deal a fixed 200 damage credited to
 * the player.
 */
using System;
using UnityEngine;


public class PowerAttack : GameEffect {

	public PowerAttack() {
		
	}
	
	public override bool onActivate() {
		
		if (!srcActor.isDead() && srcActor.isPlayer()) {
			srcActor.asPlayer().onPowerAttack(this);
		}
		
		return false;
	}
	
	public override bool payCostActivate() {
		// Without a melee weapon, activation fails before any mana is spent; only players see the
		// message.
		if (!srcActor.hasMeleeWeaponEquipped()) {
			if (srcActor.isPlayer()) {
				GameEventLog.instance.onGameEvent("You need a melee weapon.");
			}
			return false;
		}
		return srcActor.payManaCost(srcActor.getManaCost(4f));
	}
	
	public override void initParticles(GameEffectMgr effectMgr, GameActor actor) {
		
		Debug.Log("Creating particles for power attack!!!!!!!!!!!");
		
		foreach (ParticleDef pDef in def.listParticles) {

			if (pDef.tag == "Ravensword") { // special case for Ravensword
				if (actor.isPlayer() && actor.asPlayer().hasRavenswordEquipped()) {
	                // A delay of zero spawns the particle at once; otherwise the effect manager
	                // schedules it.
	                if (pDef.delay == 0) {
		                createParticle(actor, pDef);
					}
	                else {
		                effectMgr.createParticlesDelayed(this, actor, pDef);
					}	
				}
			}
			else {
				if (pDef.delay == 0) {
	                createParticle(actor, pDef);
				}
	            else {
	                effectMgr.createParticlesDelayed(this, actor, pDef);
				}	
			}
		}
	}
	
	protected override void onParticleCreate(GameObject objParticle, String particleTag) {
		if (particleTag == "Ravensword") {
			// Detached from its parent so it stays where it spawned instead of moving with the
			// parent.
			objParticle.transform.parent = null;
			GameEffectProjectileGroundTrigger effect = objParticle.GetComponent<GameEffectProjectileGroundTrigger>();
			effect.configure(GameActorPlayer.instance, this);
			effect.onActivate();
		}
	}
	
	public override void onTriggerEffectActor(GameActor actor) {
		actor.applyHealthChange(-200, GameActorPlayer.instance);
	}
}
