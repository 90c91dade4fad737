/*
 * Stuns enemies in a wide area ahead of the caster after a 0.3 s wind-up. Targets are gathered
 * within 8 units of a point 4 units in front. When the timer fires, every living target gets a
 * pooled lightning particle at its controller's center. Those that can receive force are also
 * ragdolled, lose 10 health, knocked down and kept from attacking for 3 seconds. Activation is
 * free, and deactivation lifts the ragdolls.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExpulsionDamage : GameEffect {
  
  private GameEffectSprayTrigger spray;

  protected Vector3 dir;

  private List<GameActor> listTargetActors = new List<GameActor>();

  public override bool onActivate() {
    listTargetActors = getEnemyActorsInArea(srcActor.myTransform.position+4*srcActor.myTransform.forward, 8);
    createTimer(srcActor, 0.3f);
    timerEffect.reset();
    return true;
  }

	public override bool payCostActivate() {
		return true;
	}

  protected override void onParticleCreate(GameObject objParticle, string particleTag) {
  }

  public override void onDeactivate() {
    foreach (GameActor actor in listTargetActors) {
      if (actor.isDead()) continue;
      if (actor.isRagdoll()) {
        // Recovery here uses 0.3 rather than the 0.5 used by the plain expulsion.
        actor.setRagdoll(false, 0.3f);
      }
    }
    releaseAllParticles();
  }
  public override bool onFrame() {
    if(timerEffect.isReady()) {
      applyEffect();
      return false;
    }
    return true;
  }

  protected void applyEffect() {
    foreach (GameActor actor in listTargetActors) {
      if (actor.isDead()) continue;
      GameObject zapObj = ObjectPoolMgr.instance.retrieveAutoObject("particles/LightningHit");
      zapObj.transform.position = actor.getCharacterController().bounds.center;
      ObjectPoolMgr.instance.returnObject(zapObj, 2, 1);
      // The lightning is already placed, so actors that resist force still show the hit but take
      // no damage.
      if (!actor.canReceiveForce) continue;
      actor.setRagdoll(true);
      actor.applyHealthChange(-10, srcActor);
      if (actor.getStateMgr() != null) {
        actor.getStateMgr().onHit(srcActor, 0);
      }
      actor.onKnockdown(5);
      actor.recordInterruptTime();
      actor.timerAttack.setMinDelayFromNow(3);
    }
  }
}
