/*
 * Owns the active effects of one actor and drives their lifecycle. addGameEffect runs activation
 * and particle setup, and onFrame and onGameTick poll each effect and remove those that ask to
 * stop. Delayed particles run as coroutines on this component. removeGameEffect and clearAll are
 * where onDeactivate gets called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameEffectMgr : MonoBehaviour {

	/// <summary>
	/// Holds only effects whose onActivate returned true.
	/// </summary>
	public List<GameEffect> listGameEffects = new List<GameEffect>();

	protected List<GameEffect> listRemove = new List<GameEffect>();
	
	public void onFrame() {
		if (listGameEffects.Count < 1) return;
		listRemove.Clear();
		foreach (GameEffect ge in listGameEffects) {
			if (!ge.onFrame()) {
				listRemove.Add(ge);
			}
		}
		// Removal is deferred to a second pass because changing the list inside its own foreach
		// would throw.
		foreach (GameEffect ge in listRemove) {
			removeGameEffect(ge);
		}
	}

	public void onGameTick() {
		if (listGameEffects.Count < 1) return;
		listRemove.Clear();
		foreach (GameEffect ge in listGameEffects) {
			// A failed tick cost removes the effect without calling onTick.
			if (ge.payCostTick()) {
				if (!ge.onTick()) {
					listRemove.Add(ge);
				}
			} else {
				listRemove.Add(ge);
			}
		}
		foreach (GameEffect ge in listRemove) {
			removeGameEffect(ge);
		}
	}

	public void addGameEffect(GameEffect ge, GameActor srcActor, GameActor targetActor) {
		// Adding an instance that is already active does nothing.
		if (!listGameEffects.Contains(ge)) {
			ge.setTargetInfo(srcActor, targetActor);
			if (ge.payCostActivate()) {
				// An effect that returns false here is not listed, yet its particles are still
				// created below, so one-shot effects still show visuals.
				if (ge.onActivate()) {
					listGameEffects.Add(ge);
				}
			} else {
				// A failed activation cost skips particle creation.
				return;
			}
			ge.initParticles(this, srcActor);
		}
	}

	public void createParticlesDelayed(GameEffect ge, GameActor srcActor, ParticleDef def) {
		StartCoroutine(doCreateParticlesDelayed(ge, srcActor, def));
	}

	IEnumerator doCreateParticlesDelayed(GameEffect ge, GameActor srcActor, ParticleDef def) {
		// Waits for the definition's delay in seconds before creating the particle on the effect.
		yield return new WaitForSeconds(def.delay);
		ge.createParticle(srcActor, def);
	}

	public void removeGameEffect(GameEffect ge) {
		if (listGameEffects.Contains(ge)) {
			ge.onDeactivate();
			listGameEffects.Remove(ge);
		}
	}

	public void clearAll() {
		// Every listed effect is deactivated before the list is emptied.
		foreach (GameEffect ge in listGameEffects) {
			ge.onDeactivate();
		}
		listGameEffects.Clear();
	}
}
