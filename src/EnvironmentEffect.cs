/*
 * Trigger zone that, when a collider on one of triggerLayers enters, spawns a pooled effect at its
 * position and, if gameEffectId is set, gives that GameActor the game effect; subclasses reuse
 * createEffect.
 */
using UnityEngine;

public class EnvironmentEffect : MonoBehaviour
{
	public GameObject objEffectPrefab;
	public string gameEffectId;
	public float effectDuration=2.0f;
	public int[] triggerLayers=new int[]{8};

	void OnTriggerEnter(Collider other) {
		for(int i=0;i<triggerLayers.Length;i++) {
			if(other.gameObject.layer == triggerLayers[i]) {
				createEffect(other.transform.position);

				if (gameEffectId != null && gameEffectId != string.Empty) {
					GameActor otherActor = other.gameObject.GetComponent<GameActor>();

					if(otherActor != null) {
						otherActor.createGameEffect(gameEffectId, 1);
					}
				}

				// Stops at the first matching layer, so a duplicate entry cannot fire twice.
				break;
			}
		}
	}

	public void createEffect() {
		createEffect(transform.position);
	}

	public void createEffect(Vector3 pos) {
		if(objEffectPrefab != null) {
			GameObject effect = ObjectPoolMgr.instance.retrieveAutoObject(objEffectPrefab);
			effect.transform.position = pos;
            // The object goes back to the pool with effectDuration and half of it, which is 2 and
            // 1 by default.
            ObjectPoolMgr.instance.returnObject(effect, effectDuration, effectDuration*0.5f);
		}
	}
}
