/*
 * Damages and shoves GameActors that enter while physicsBody's Rigidbody moves at least
 * minDamageVelocity, scaling both by speed; non-actors only spawn the effect at the zone.
 */
using UnityEngine;

public class EnvironmentEffectRam : EnvironmentEffect
{
	public GameObject physicsBody;
	public int minDamage=20;
	public int maxDamage=40;
	public float minDamageVelocity=0.5f;
	public float maxDamageVelocity=5.0f;
	public float minPushForce=10.0f;
	public float maxPushForce=15.0f;
	
	void OnTriggerEnter(Collider other) {
		// Checked before the layer loop, so slow contacts do nothing at all.
		if(physicsBody.GetComponent<Rigidbody>().velocity.magnitude<minDamageVelocity) {
			return;
		}

		for(int i=0;i<triggerLayers.Length;i++) {
			if(other.gameObject.layer == triggerLayers[i]) {

				GameActor otherActor=other.gameObject.GetComponent<GameActor>();
				if(otherActor!=null) {
					otherActor.isSneaking=false;
					
					float d=physicsBody.GetComponent<Rigidbody>().velocity.magnitude-minDamageVelocity;
					// Speed maps linearly to r in 0 to 1: at a speed of 2.75 with the defaults, r
					// is 0.5, giving 30 damage and a push of 12.5.
					float r=d/(maxDamageVelocity-minDamageVelocity);
					r=Mathf.Clamp(r, 0, 1);
					
					// do damage!
					int damage=-1*(int) Mathf.Lerp(minDamage, maxDamage, r);
					otherActor.applyHealthChange(damage, null);
					
					Vector3 dir=otherActor.myTransform.position-transform.position;
					// The push is horizontal, away from the zone's position.
					dir.y=0;
					
					otherActor.getModel().queueAnimationByTag(GameModel.ANIM_HIT_RIGHT);
					otherActor.applyForce(dir.normalized, Mathf.Lerp(minPushForce, maxPushForce, r));
					
					// play hit sound
					SoundPoolMgr.instance.getSoundPoolCombatTarget(otherActor.getModel().combatTargetPoolId).playPoolClip(otherActor.gameObject, SoundPoolCombatTarget.EventId.HIT);

					createEffect(other.transform.position);
				}
				else {
					createEffect(transform.position);
				}
			}
		}
	}
}
