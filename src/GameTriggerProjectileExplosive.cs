/*
 * Detonates a projectile on impact. processHit decides whether a collision detonates, and the
 * createExplosion coroutine then runs over several frames. It pushes loose world bodies, hits each
 * actor in range once at its nearest collider, and returns the projectile to its pool. It then
 * damages WorldTargets and finally lifts ragdoll from survivors.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameTriggerProjectileExplosive : GameTriggerProjectile
{
	public bool hitTargetOnly;
	public float explodeEffectDuration = 3f;

	protected override void processHit (Collider other, Vector3 hitPos)
	{
		// Hits are ignored while no owner is set, since the owner is needed for the self checks
		// and the effect layer filter.
		if (actorOwner == null) {
			return;
		}

		if (other.gameObject == actorOwner.gameObject) {
			return;
		}

		GameActor actorHit = null;
		bool explode = false; 

		MonoBehaviour.print ("projectile " + gameObject.name + " hit: " + other.gameObject.name + " root object: " + ObjectPoolMgr.findRootObject(other.gameObject).name);

		if (other.gameObject.layer == MyGameMgr.LAYER_WORLD || other.gameObject.layer == MyGameMgr.LAYER_WORLD_OBJECT) {
			explode = true;

			// Moves the projectile so its collider center, not its pivot, sits on the hit point:
			// with a center 0.5 above the pivot, the pivot ends 0.5 below hitPos.
			Vector3 diff = GetComponent<Collider>().bounds.center - myTransform.position;
			myTransform.position = hitPos - diff;

		} else {

			// Actors are looked up on the hierarchy root, so hitting a child collider such as a
			// limb still finds the actor.
			actorHit = other.transform.root.gameObject.GetComponent<GameActor> ();
		}

		if (actorHit != null) {
			if (actorHit == actorOwner) {
				explode = false;

			} else {
				explode = true;
				myTransform.position = hitPos; 
			}
		}

		if (explode) {
			StartCoroutine(createExplosion ());
		}
	}

	protected IEnumerator createExplosion () {

		// Keeps, for each actor, only its collider nearest the blast center, so an actor with
		// several colliders in range is hit once.
		Dictionary<GameActor, Collider> dictActorHit = new Dictionary<GameActor, Collider>();

		if (weapon.getHitWorldPoolName () != null) {
			weapon.createHitEffect (weapon.getHitWorldPoolName (), myTransform.position, explodeEffectDuration);
		}

		Collider[] cols = Physics.OverlapSphere (
			                        myTransform.position, 
			                        weapon.getItemDefWeapon ().range);

		for (int i = 0; i < cols.Length; i++) {
			if (cols [i].gameObject.layer == MyGameMgr.LAYER_WORLD || cols [i].gameObject.layer == MyGameMgr.LAYER_WORLD_OBJECT) {
				Vector3 forcePos = cols [i].ClosestPointOnBounds (myTransform.position);

				if (cols [i].gameObject.GetComponent<Rigidbody> () != null) {
					if (cols [i].gameObject.GetComponent<Rigidbody> ().isKinematic
						&& cols [i].gameObject.GetComponent<Rigidbody> ().tag == MyGameMgr.TAG_WAKE_ON_FORCE) {
						cols [i].gameObject.GetComponent<Rigidbody> ().isKinematic = false;
					}

					if (!cols [i].gameObject.GetComponent<Rigidbody> ().isKinematic) {
						cols [i].gameObject.GetComponent<Rigidbody> ().AddForceAtPosition (GetComponent<Rigidbody> ().velocity * 0.1f,
							forcePos, ForceMode.Impulse);
					}  
				}
			} else {
				GameActor actorHit = cols [i].transform.root.gameObject.GetComponent<GameActor> ();

				if (actorHit != null && actorHit != actorOwner && actorOwner.getWeaponEffectLayerList ().containsLayer (cols [i].gameObject.layer)) {
					Collider tmpCol = null;

					if (dictActorHit.TryGetValue (actorHit, out tmpCol)) {
						if (Vector3.Distance (myTransform.position, tmpCol.ClosestPointOnBounds (myTransform.position)) >
						    Vector3.Distance (myTransform.position, cols [i].ClosestPointOnBounds (myTransform.position))) {
							dictActorHit [actorHit] = cols [i];
						}
					} else {
						dictActorHit.Add (actorHit, cols [i]);
					}
				} 
			}
		}

		foreach(KeyValuePair<GameActor, Collider> entry in dictActorHit)
		{
			GameActor actorHit = entry.Key;
			
			Vector3 scratchDiff = entry.Value.ClosestPointOnBounds (myTransform.position) - myTransform.position;

			if (scratchDiff.magnitude > 0) {
				// Power falls off inversely with distance and is clamped to 4..10: at 0.5 units 20
				// becomes 10, and at 5 units 2 becomes 4. A collider touching the center gets no
				// push.
				float explosionPower = 10f / scratchDiff.magnitude;
				explosionPower = Mathf.Clamp (explosionPower, 4, 10);

				actorHit.applyForce (scratchDiff.normalized, explosionPower);
				MonoBehaviour.print ("apply force " + explosionPower + " to : " + actorHit.gameObject.name);
			}
		
			actorHit.moveY = 4f; //launch upwards

			if (actorHit.canKnockdown ()) {
				if (actorHit.getModel ().getModelDef ().ragdollDeath) {
					actorHit.setRagdoll (true);
					actorHit.setKnockdownTime (Time.time - 1.5f);
					entry.Key.timerAttack.setMinDelayFromNow(2.5f);
				} else {
					actorHit.onKnockdown (5f);
				}
			}

			if (!actorHit.isDead ()) {
				weapon.onHit (
					actorHit, actorHit.myTransform.position, entry.Value, scratchDiff.magnitude);
			}
		}

		// The projectile goes back to the pool one frame after the actor hits, with returnDelay 1.
		// World targets follow a frame later, and cols entries are null-checked because destroyed
		// colliders compare equal to null.
		yield return null;
		resetProjectile (1);
		yield return null;

		for (int i = 0; i < cols.Length; i++) {
			if (cols [i] != null) {
				WorldTarget worldTarget = cols [i].gameObject.GetComponent<WorldTarget> ();
				if (worldTarget != null) {
					worldTarget.onHit (myTransform.position, weapon.getItemDefWeapon ().damageType);
				}
			}
		}

		yield return new WaitForSeconds (0.3f);

		foreach(KeyValuePair<GameActor, Collider> entry in dictActorHit)
		{
			if(!entry.Key.isDead() && entry.Key.isRagdoll()) {
				entry.Key.setRagdoll(false, 0.3f);
			}
		}
	}
}
