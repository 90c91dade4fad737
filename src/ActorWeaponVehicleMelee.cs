/*
 * Drives a vehicle melee weapon. configure looks up the item definition, finds a child trail and
 * builds auto-expanding hit pools. onSwing plays the swing sound and shows the trail between 0.2
 * and 0.4 seconds after the swing. onHit passes actor hits to the victim and spawns a pooled
 * effect at the hit point for two seconds.
 */
using UnityEngine;

public class ActorWeaponVehicleMelee : ActorWeapon
{
	public string itemId;
	protected TrailRenderer trail;
	protected string tmpHitPoolName;
	
	void Awake()
	{
		myTransform = transform;
	}
	
	public override ActorWeapon.WeaponType getWeaponType()
	{
		return ActorWeapon.WeaponType.MELEE;
	}
	
	public override void configure( GameActor actorOwner )
	{
		actor = actorOwner;

		itemDefWeapon = ( ItemDefWeapon )ItemDefMgr.getItemDef( itemId );

		trail = GetComponentInChildren<TrailRenderer>();
		
		if( hitEffectPrefab != null )
		{
			ObjectPool pool = ObjectPoolMgr.instance.createObjectPool( hitEffectPrefab.name, hitEffectPrefab, 4 );
			pool.autoExpand = true;
			pool.reset();
		}
		
		if( hitWorldPrefab != null )
		{
			ObjectPool pool = ObjectPoolMgr.instance.createObjectPool( hitWorldPrefab.name, hitWorldPrefab, 4 );
			pool.autoExpand = true;
			pool.reset();
		}
	}
	
	public override void onSwing()
	{
		if( trail != null )
		{
			if( GetComponent<AudioSource>() != null )
			{
				GetComponent<AudioSource>().Play();
			}
			
			// Invoke calls methods by name, so renaming startTrail or stopTrail stops the trail
			// without an error; the trail time goes to 1, then back to 0.
			Invoke( "startTrail", .2f );
			Invoke( "stopTrail", .4f );
		}
	}
	
	public override void onHit( GameActor actorHit, Vector3 hitPos, Collider hitCollider, float distance )
	{
		if( actorHit != null )
		{
			actorHit.onHit( this, hitCollider );
		}
		
		// Actor hits use the hit-effect pool, world hits use the world pool when one exists, and
		// with neither, nothing is spawned.
		if( actorHit != null )
		{
			tmpHitPoolName = getHitEffectPoolName();
		}
		else if( hitWorldPrefab != null )
		{
			tmpHitPoolName = hitWorldPrefab.name;
		}
		else
		{
			tmpHitPoolName = null;
		}
		
		if( tmpHitPoolName != null )
		{
			GameObject obj = ObjectPoolMgr.instance.retrieveObject( tmpHitPoolName );
			obj.transform.position = hitPos;
			ObjectPoolMgr.instance.returnObject( obj, 2f );
		}
	}
	
	public void startTrail()
	{
		trail.time = 1f;
	}

	public void stopTrail()
	{
		trail.time = 0f;
	}
}
