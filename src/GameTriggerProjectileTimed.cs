/*
 * Fires a fused grenade-like projectile as a solid rigidbody that bounces and slides to a stop. It
 * explodes only when its duration runs out, and the explosion mirrors the impact version but with
 * a wider power range. onFire launches the projectile and sets isFired, and Update starts
 * createExplosion once. The coroutine ends by calling resetProjectile, which undoes the launch
 * setup and returns the object to the pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameTriggerProjectileTimed : GameTriggerProjectile
{
	public float explodeEffectDuration = 3f;

	public override void onFire (ActorWeapon weapon, bool enableGravity, GameObject objRoot)
	{
		MonoBehaviour.print ("fired projectile: " + gameObject.name);
		this.objRoot = objRoot;
		myTransform = objRoot.transform;
		myTransform.parent = null;
	
		if (actorOwner == null) {
			configure (weapon);
		}

		// Makes the collider solid on the projectile layer so it collides physically and gets
		// OnCollisionEnter; resetProjectile makes it a trigger again.
		GetComponent<Collider> ().isTrigger = false;
		gameObject.layer = MyGameMgr.LAYER_PROJECTILE;

		lastPos = GetComponent<Collider> ().bounds.center;

		// Aim defaults to 30 units along the camera view. Non-player owners aim 30 units ahead of
		// a point one unit above themselves. Players snap to an enemy-layer raycast hit within 30
		// units, cast from one unit in front of the camera.
		Vector3 destPos = CameraMgr.instance.camMain.transform.position + CameraMgr.instance.camMain.transform.forward * 30;

		if (!actorOwner.isPlayer ()) {
			destPos = actorOwner.myTransform.position + Vector3.up + actorOwner.myTransform.forward * 30;

		} else if (Physics.Raycast (CameraMgr.instance.camMain.transform.position + CameraMgr.instance.camMain.transform.forward,
			                   CameraMgr.instance.camMain.transform.forward, out hitInfo, 30, 1 << MyGameMgr.LAYER_ENEMY)) {
			destPos = hitInfo.point;
			MonoBehaviour.print ("projectile targeting: " + hitInfo.collider.gameObject.name);
		}
		

		dir = destPos - myTransform.position;
		dir = dir.normalized;

		// The offset is added after normalizing, so dir is no longer unit length and also scales
		// the impulse; offset 0.2 on a level forward dir gives length about 1.02.
		if (aimHeightOffset > 0) {
			dir.y += aimHeightOffset;
		}

		myTransform.rotation = Quaternion.LookRotation (dir);

		GetComponent<Rigidbody> ().isKinematic = false;
		GetComponent<Rigidbody>().useGravity = enableGravity;
		// Velocities are cleared first so a reused body starts from rest, and the launch velocity
		// equals dir times speed divided by mass.
		GetComponent<Rigidbody> ().velocity = Vector3.zero;
		GetComponent<Rigidbody> ().angularVelocity = Vector3.zero;
		GetComponent<Rigidbody> ().AddForce (dir * speed, ForceMode.Impulse);

		Debug.DrawRay (GetComponent<Rigidbody> ().transform.position, dir.normalized * 5, Color.white, 5);

		timeFire = Time.time;
		isFired = true;

		if (GetComponent<AudioSource> () != null) {
			GetComponent<AudioSource> ().Play ();
		}
	}

	void Update() {
		if (myTransform.parent != null && !GetComponent<Rigidbody> ().isKinematic) {
			GetComponent<Rigidbody> ().isKinematic = true;
		}
		// The fuse is the only trigger, firing duration seconds after launch; clearing isFired
		// keeps the coroutine from starting again on later frames.
		if (isFired && Time.time - timeFire > duration) {
			StartCoroutine(createExplosion ());
			isFired = false;
		}
	}

	void OnCollisionEnter (Collision collision) {
		if (!isFired) {
			return;
		}

		// Each contact with world, default or enemy layers cuts horizontal velocity to a tenth, so
		// two contacts leave a hundredth. The body stops sliding while gravity still acts.
		foreach (ContactPoint c in collision.contacts) {
			if (collision.gameObject.layer == MyGameMgr.LAYER_WORLD 
				|| collision.gameObject.layer == MyGameMgr.LAYER_WORLD_OBJECT
				|| collision.gameObject.layer == MyGameMgr.LAYER_DEFAULT
				|| collision.gameObject.layer == MyGameMgr.LAYER_ENEMY) {
				//http://forum.unity3d.com/threads/just-need-to halt-my-rigidbodies-motion-against-their-velocity-as-they-collide.146670/#post-4320475
				Vector3 vel = GetComponent<Rigidbody> ().velocity;
				vel.x *= 0.1f; vel.z *= 0.1f;
				GetComponent<Rigidbody> ().velocity = vel;
			}
		}
	}

	protected IEnumerator createExplosion () {

		GameActor actorHit = null;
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
						cols [i].gameObject.GetComponent<Rigidbody> ().AddForceAtPosition (GetComponent<Rigidbody>().velocity * 0.1f,
							forcePos, ForceMode.Impulse);
					}  
				}
			} else {
				actorHit = cols [i].transform.root.gameObject.GetComponent<GameActor> ();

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
			actorHit = entry.Key;
			
			Vector3 scratchDiff = entry.Value.ClosestPointOnBounds (myTransform.position) - myTransform.position;
		
			if (scratchDiff.magnitude > 0) {
				float explosionPower = 10f / scratchDiff.magnitude;
				// The clamp range here is 3..15: at 0.5 units 20 becomes 15, and at 5 units 2
				// becomes 3.
				explosionPower = Mathf.Clamp (explosionPower, 3, 15);

				actorHit.applyForce (scratchDiff.normalized, explosionPower);
				MonoBehaviour.print ("apply force to : " + gameObject.name);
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

		yield return null;

		// World targets are hit one frame after the actors.
		for (int i = 0; i < cols.Length; i++) {
			WorldTarget worldTarget = cols [i].gameObject.GetComponent<WorldTarget> ();
			if (worldTarget != null) {
				worldTarget.onHit (myTransform.position, weapon.getItemDefWeapon ().damageType);
			}
		}

		yield return new WaitForSeconds (0.3f);

		foreach(KeyValuePair<GameActor, Collider> entry in dictActorHit)
		{
			if(!entry.Key.isDead() && entry.Key.isRagdoll()) {
				entry.Key.setRagdoll(false, 0.3f);
			}
		}

		yield return null;

		// The pool return comes last, after surviving ragdolls have been released, with no delay.
		resetProjectile (0);
	}

	/// <summary>
	/// Undoes onFire's setup by turning the collider back into a trigger and stopping the body,
	/// making it kinematic and gravity-free. It then hands the object to the pool keeping its
	/// parent, with returnDelay and half of it as arguments.
	/// </summary>
	public override void resetProjectile (float returnDelay) {
		isFired = false;
		GetComponent<Collider> ().isTrigger = true;

		if (!GetComponent<Rigidbody> ().isKinematic) {
			GetComponent<Rigidbody> ().velocity = Vector3.zero;
			GetComponent<Rigidbody> ().angularVelocity = Vector3.zero;
			GetComponent<Rigidbody>().useGravity = false;
			GetComponent<Rigidbody>().isKinematic = true;
		}

		ObjectPoolMgr.instance.returnObjectSaveParent (gameObject, returnDelay, returnDelay * 0.5f);
	}
}
