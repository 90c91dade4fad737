/*
 * Flies an area-of-effect shot through targets, affecting each object within hitRadius once, and
 * stops only at world geometry or after duration. Each Update collects colliders in a sphere on
 * layerMask and skips any whose root transform is already in listHits. New ones go to
 * processAreaHit at the closest point of their bounds. A ray along the frame's travel, tested
 * against the world mask, ends the flight. resetProjectile clears listHits so a pooled projectile
 * can affect the same objects on its next firing.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameTriggerProjectileArea : GameTriggerProjectile {

	protected Collider[] collidersHit;
	
	public float hitRadius = 1.0f;
	
	// keep track of objects already collided with once (to prevent same object being affected more than once)
	protected List<Transform> listHits = new List<Transform>();
	
	
	void Update () {
	
		if(isFired)
		{
			if(Time.time - timeFire > duration)
			{
				// been too long, return the projectile back to the pool
				resetProjectile(0);
			}
			else
			{
				// The overlap sphere is centred on the pivot, while the world ray below follows
				// the collider center.
				collidersHit = Physics.OverlapSphere(myTransform.position, hitRadius, layerMask);
				for(int i=0; i < collidersHit.Length; i++)
				{
					
					// Hits are keyed by root transform, so three limb colliders of one actor in
					// range give a single processAreaHit call.
					if(!listHits.Contains(collidersHit[i].transform.root))
					{
						listHits.Add(collidersHit[i].transform.root);
						
						// ClosestPointOnBounds returns the projectile position itself when that
						// position lies inside the collider's bounds.
						processAreaHit(collidersHit[i] , collidersHit[i].ClosestPointOnBounds(myTransform.position)  );
					}
				}
				
				
				diff = (GetComponent<Collider>().bounds.center) - lastPos;
				
				// check if the ray hit anything
				if(Physics.Raycast(lastPos, diff.normalized, out hitInfo, diff.magnitude, MyGameMgr.layerMaskWorld))
				{
					// Only world geometry stops an area shot; actors handled above let it fly on.
					resetProjectile(0);
				}
				
				
				lastPos = GetComponent<Collider>().bounds.center;
		
			}
		
		}
	}
	
	
	protected void processAreaHit(Collider other, Vector3 hitPos)
	{
		
		if(actorOwner == null)
		{
			return;
		}
		
		// avoid infinite recursion with projectiles hitting back at owner
		if(other.gameObject == actorOwner.gameObject)
		{
			return;
		}
		
		// compare against actor if applicable
		GameActor hitActor = null;
		
		print ("projectile area "+ gameObject.name + " hit: " + other.gameObject.name + " root object: "  + ObjectPoolMgr.findRootObject(other.gameObject).name);
		
		// World objects get the effect and a push of 10% of the velocity, and the projectile keeps
		// flying; the push is applied without checking isKinematic.
		if(other.gameObject.layer == MyGameMgr.LAYER_WORLD || other.gameObject.layer == MyGameMgr.LAYER_WORLD_OBJECT)
		{

			
			
			// display particle fx for projectile hit on a wall
			if(weapon.getHitWorldPoolName() != null)
			{
				weapon.createHitEffect(weapon.getHitWorldPoolName(), hitPos, 2);
				
			}
			
			// check if the other collider has a RIGIDBODY and add explosive force at position if so
			if(other.gameObject.GetComponent<Rigidbody>() != null)
			{
				
				// reduce force to 10% of projectile velocity
				other.gameObject.GetComponent<Rigidbody>().AddForceAtPosition(GetComponent<Rigidbody>().velocity  * 0.1f, hitPos, ForceMode.Impulse);
				
			
			}
			
			
			
		}
		else if(other.gameObject.layer == MyGameMgr.LAYER_NPC_MODEL)
		{
			hitActor = other.transform.root.gameObject.GetComponent<GameActor>();
		}
		else if(other.gameObject.layer == MyGameMgr.LAYER_PLAYER_MODEL)
		{
			hitActor = other.transform.root.gameObject.GetComponent<GameActor>();
		}
		else
		{
			hitActor = other.GetComponent<GameActor>();
		}
		
		// An actor is damaged only when its layer is in the owner's weapon effect layer list, in
		// addition to the layerMask filtering of the overlap.
		if(hitActor != null)
		{

			// avoid hitting actor that owns the projectile
			if(hitActor == actorOwner)
			{
				return;
			}
			
			// only apply effects if layer is correct
			if(actorOwner.getWeaponEffectLayerList().containsLayer(hitActor.gameObject.layer))
				weapon.onHit(hitActor, hitPos, other, 0f);
			
		}
		
	}
	
	public override void resetProjectile(float returnDelay)
	{
		isFired = false;
		
		// Without this clear, objects hit on an earlier firing would be skipped on the next one.
		listHits.Clear();
		
		if(!GetComponent<Rigidbody>().isKinematic)
		{
			GetComponent<Rigidbody>().velocity = Vector3.zero;
			GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			GetComponent<Rigidbody>().useGravity = false;
			GetComponent<Rigidbody>().isKinematic = true;
		}
		
		ObjectPoolMgr.instance.returnObjectSaveParent(gameObject, returnDelay, returnDelay * 0.5f);	
	}
}
