/*
 * Kills any GameActor entering on a listed layer, with the effect spawned at it.
 */
using UnityEngine;

public class EnvironmentEffectDeathZone : EnvironmentEffect
{
	void OnTriggerEnter(Collider other) {
		for(int i=0;i<triggerLayers.Length;i++) {
			if(other.gameObject.layer == triggerLayers[i]) {
				GameActor otherActor=other.gameObject.GetComponent<GameActor>();
				if(otherActor!=null) {
					createEffect(other.transform.position);
					// Max health plus one drops any actor at or below max health under zero.
					otherActor.applyHealthChange(-1*(otherActor.getMaxHealth()+1), null);
				}
				break;
			}
		}
	}
}
