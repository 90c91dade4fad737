/*
 * Spawned particles that carry a projectile trigger are set up with the caster and this effect.
 * Each actor they hit takes a random leveled amount of damage through onHitAbility.
 */
using System;
using UnityEngine;

public class ProjectileAttack : GameEffect {
		
	public ProjectileAttack() {
		
	}
	
	public override bool onActivate() {
		
		return true;
	}
	
	protected override void onParticleCreate(GameObject objParticle, String particleTag) {
		GameEffectProjectileTrigger projectile = objParticle.GetComponent<GameEffectProjectileTrigger>();
		if (projectile != null) {
			projectile.configure(srcActor, this);
			projectile.onActivate();	
		}
	}
	
	public override void onTriggerEffectActor(GameActor actor) {
		// The power is negated so the health change counts as damage.
		actor.onHitAbility(srcActor, -getLeveledPowerRandom(), 5f);
	}
	
	public override void onTriggerEffect(GameObject obj) {
		
	}
}
