/*
 * Channels a damaging spray. The spray particle's trigger adds and removes actors and world
 * targets in two lists that hold no duplicates, and onFrame hits everything in them once per
 * second. Actors take leveled damage and a push along the caster's facing, world targets take fire
 * hits, and each contact point gets a hit effect. Mana is charged on activation and again each
 * tick at a rising rate; running out sets mana to zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SprayAttack : GameEffect {
		
	protected float timeActivated;
	protected GameEffectSprayTrigger spray;
	
	protected List<GameActor> listTargets = new List<GameActor>();
	protected List<WorldTarget> listWorldTargets = new List<WorldTarget>();

		
	public SprayAttack() {
		
	}
	
	public override bool onActivate() {
		createTimer(srcActor, 1f);
		timeActivated = Time.time;
		return true;
	}
	
	public override bool onFrame() {
		if (timerEffect.isReady()) {
			// The timer resets only after a hit, so a target entering after a quiet spell is hit
			// on the first ready frame.
			if ((listTargets.Count > 0) || (listWorldTargets.Count > 0)) {
				foreach (GameActor actor in listTargets) {
					actor.onHitAbility(srcActor, -getLeveledPowerRandom(), 5f);
					
					Vector3 vDir = srcActor.myTransform.forward;
					vDir.Normalize();
					actor.applyForce(vDir, 5f);
					if (spray != null) {
						spray.createHitEffect(actor.myTransform, spray.GetComponent<Collider>().ClosestPointOnBounds(actor.myTransform.position+Vector3.up), 2f);
					}
				}
				foreach (WorldTarget target in listWorldTargets) {
					target.onHit(target.GetComponent<Collider>().ClosestPointOnBounds(srcActor.myTransform.position+1.5f*Vector3.up), ItemDef.DamageType.FIRE);
					
					if (spray != null) {
						spray.createHitEffect(target.transform, target.GetComponent<Collider>().ClosestPointOnBounds(spray.transform.position), 2f);
					}
				}
				timerEffect.reset();
			}
		}
		return true;
	}
	
	
	public override bool payCostActivate() {
		if (srcActor.payManaCost(srcActor.getManaCost(5f))) {
			srcActor.recordAttackTime();
			return true;
		}
		return false;
	}

	public override bool payCostTick() {
		float t = Time.time-timeActivated;
		// The tick cost grows with the square of channel time: t*t*2 gives 2 at one second and 18
		// at three, before getManaCost.
		if (srcActor.payManaCost(srcActor.getManaCost(t*t*2f))) {
			srcActor.recordAttackTime();
			return true;
		}
		// On failure, the remaining mana drops to zero.
		srcActor.setCurrentMana(0);
		return false;
	}
	
	public override void onDeactivate() {
		Debug.Log("onDeactivate Spray Attack");
		releaseAllParticles();
		listWorldTargets.Clear();
		listTargets.Clear();
		// The emptied lists stop hits on old targets, and the timer can't fire for two seconds
		// after the spray ends.
		timerEffect.setMinDelayFromNow(2f);
	}
	
	protected override void onParticleCreate(GameObject objParticle, String particleTag) {
		spray = objParticle.GetComponent<GameEffectSprayTrigger>();
		if (spray != null) {
			spray.configure(srcActor, this);
			spray.onActivate();
		}
		Debug.Log("particle count: "+listParticles.Count);
	}
	
	public override void onTriggerEffectActor(GameActor actor) {
		if (!listTargets.Contains(actor)) {
			listTargets.Add(actor);
		}
	}
	
	public override void onTriggerEffectActorRemove(GameActor actor) {
		listTargets.Remove(actor);
	}
	
	public override void onTriggerEffect(GameObject obj) {
		WorldTarget wTarget = obj.GetComponent<WorldTarget>();
		if ((wTarget != null) && (!listWorldTargets.Contains(wTarget))) {
			listWorldTargets.Add(wTarget);
		}
	}
	
	public override void onTriggerEffectRemove(GameObject obj) {
		WorldTarget wTarget = obj.GetComponent<WorldTarget>();
		if (wTarget != null) {
			listWorldTargets.Remove(wTarget);
		}
	}
}
