/*
 * Knocks enemies and loose physics objects away from the caster after a short wind-up. Activation
 * gathers enemy actors and world-layer objects within 4 units of a point 2 units ahead of the
 * caster and starts a 0.3 s timer. Each frame waits for the timer, then applies force once and
 * returns false. The manager then removes the effect, and onDeactivate takes surviving targets out
 * of ragdoll.
 */
using UnityEngine;
using System.Collections.Generic;

public class Expulsion : GameEffect {
  
  private GameEffectSprayTrigger spray;

  protected Vector3 dir;

  private List<GameActor> listTargetActors = new List<GameActor>();
  private List<GameObject> listBodies = new List<GameObject>();

  public override bool onActivate() {
    listTargetActors = getEnemyActorsInArea(srcActor.myTransform.position+2*srcActor.myTransform.forward, 4);
    // Targets are fixed here, so anything entering the area during the wind-up is not affected.
    listBodies = getObjectsInArea(srcActor.myTransform.position+2*srcActor.myTransform.forward, 4, MyGameMgr.layerMaskWorld);
    createTimer(srcActor, 0.3f);
    timerEffect.reset();
    return true;
  }
	
	public override bool payCostActivate() {
    // Activation is refused when the caster cannot pay the mana cost derived from 10.
    return srcActor.payManaCost(srcActor.getManaCost(10));
	}

  protected override void onParticleCreate(GameObject objParticle, string particleTag) {
  }

  public override void onDeactivate() {
    foreach (GameActor actor in listTargetActors) {
      if (actor.isDead()) continue;
      if (actor.isRagdoll()) {
        actor.setRagdoll(false, 0.5f);
      }
    }
    releaseAllParticles();
  }
  public override bool onFrame() {
    if(timerEffect.isReady()) {
      applyEffect();
      // Returning false makes the manager call onDeactivate, which ends the ragdolls this step
      // started.
      return false;
    }
    return true;
  }

  protected void applyEffect() {
    foreach (GameActor actor in listTargetActors) {
      if (actor.isDead()) continue;
      if (!actor.canReceiveForce) continue;
      actor.setRagdoll(true);
      if (actor.getStateMgr() != null) {
        actor.getStateMgr().onHit(srcActor, 0);
      }
      dir = actor.myTransform.position - srcActor.myTransform.position;
      // A target at exactly the caster's position has no direction, and normalizing a zero vector
      // would give no push.
      if(dir.magnitude > 0) {
        dir.Normalize();
        actor.applyForce(dir, 15);
        Debug.Log("Applying expulsion to : "+actor.name);
      }
      actor.moveY = 6;
      actor.setKnockdownTime(Time.time);
    }
    foreach (GameObject body in listBodies) {
      if (body.GetComponent<Rigidbody>() == null) continue;
      if (body.GetComponent<Rigidbody>().isKinematic) continue;
      dir = body.transform.position - srcActor.myTransform.position;
      if (dir.magnitude > 0) {
        dir = dir/dir.magnitude;
        // The vertical part is replaced after normalizing, so a body 3 units straight ahead at
        // equal height is pushed along (0, 0.3, 1) times 25, an impulse of (0, 7.5, 25).
        dir.y = 0.3f;
        body.GetComponent<Rigidbody>().AddForce(dir*25, ForceMode.Impulse);
      }
    }
  }
}
