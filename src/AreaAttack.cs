/*
 * Picks up to three enemy-layer NPCs within 10 units of a player caster when activated. It then
 * shows its own particles on the caster at once and an "enemy"-tagged particle over each chosen
 * target, one target every 0.3 seconds. Each created particle configures its spray trigger back to
 * this effect and shakes the camera. When a trigger reports an actor, only the chosen targets take
 * leveled damage and a knockdown.
 */
using UnityEngine;
using System.Collections.Generic;

public class AreaAttack : GameEffect {

	private List<GameActor> listTargets = new List<GameActor>();

	public override bool onActivate() {
		int MAX_TARGETS = 3;
		float RADIUS = 10;
		listTargets.Clear();
		if (srcActor.isPlayer()) {
			foreach (GameActorNpc npc in GameActorNpc.listAllNpc) {
				if (npc.gameObject.layer != MyGameMgr.LAYER_ENEMY)  continue;
				if (Vector3.Distance(npc.myTransform.position, srcActor.myTransform.position) < RADIUS) {
					// The cap keeps the first three matches in iteration order, not the nearest
					// three.
					if (listTargets.Count < MAX_TARGETS) {
						listTargets.Add(npc);
					}
				}
			}
		}
		return true;
	}

	public override void initParticles(GameEffectMgr effectMgr, GameActor actor) {
		foreach (ParticleDef pd in def.listParticles) {
			if (pd.tag != "enemy") {
				createParticle(srcActor, pd);
			}
		}
		int i=0;
		foreach (GameActor target in listTargets) {
			// The delay grows with list position: the first target gets its particle at once, the
			// second after 0.3 s and the third after 0.6 s.
			MyGameMgr.getInstance().invokeCallbackGameObject(i*0.3f, new CallbackGameObject(particleCallback), target.gameObject);
			i++;
		}
	}


	public void particleCallback(GameObject objTarget) {
		GameObject objLighting = createParticle(objTarget.GetComponent<GameActor>(), getParticleDefByTag("enemy"));
		objLighting.transform.position = objTarget.transform.position+Vector3.up*2;
		// Detaching after placement keeps the particle fixed two units above where the target
		// stood.
		objLighting.transform.parent = null;
	}


	protected override void onParticleCreate(GameObject objParticle, string particleTag) {
		GameEffectSprayTrigger spray = objParticle.GetComponent<GameEffectSprayTrigger>();
		if (spray != null) {
			spray.configure(srcActor, this);
			spray.onActivate();
		}
		CameraMgr.instance.shakeCamera(objParticle.transform.position, 0.5f, 0.3f);
	}

	public override void onTriggerEffectActor(GameActor actor) {
		// The spray can touch any actor, so this filter confines damage to the targets picked on
		// activation.
		if (listTargets.Contains(actor)) {
			actor.onHitAbility(srcActor, -getLeveledPowerRandom(), 5);
			actor.onKnockdown(5);
		}
	}
}
