/*
 * Sword-style weapon. configure finds the child trail and builds hit pools keyed by prefab name.
 * onSwing plays the swing sound and shows the trail briefly. onHit takes either the actor or the
 * world hit effect from the pools.
 */
using UnityEngine;

public class ActorWeaponMelee : ActorWeapon
{
	// NOTE: trail is assumed to be already attached
	protected TrailRenderer trail;
	
	protected string tmpHitPoolName;
	
	void Awake()
	{
		// cache transform
		myTransform=transform;
	}
	
	public override ActorWeapon.WeaponType getWeaponType()
	{
		return ActorWeapon.WeaponType.MELEE;
	}
	
	public override void configure(GameActor actorOwner)
	{
		actor=actorOwner;
		trail=GetComponentInChildren<TrailRenderer>();
		
		// create pool for hit effect
		if(hitEffectPrefab!=null)
		{
			ObjectPool hitObjectPool=ObjectPoolMgr.instance.createObjectPool(hitEffectPrefab.name,hitEffectPrefab,4);
			hitObjectPool.autoExpand=true;
			hitObjectPool.reset();
		}
		
		if(hitWorldPrefab!=null)
		{
			ObjectPool hitObjectPool=ObjectPoolMgr.instance.createObjectPool(hitWorldPrefab.name,hitWorldPrefab,4);
			hitObjectPool.autoExpand=true;
			hitObjectPool.reset();
		}
	}
	
	public override void onSwing()
	{
		if(trail!=null)
		{
			if(GetComponent<AudioSource>()!=null)
			{
				GetComponent<AudioSource>().Play();
			}
			// Invoke calls these methods by name, so startTrail and stopTrail must keep their
			// names; the trail shows from 0.2 s to 0.4 s after the swing starts.
			Invoke("startTrail",0.2f);
			Invoke("stopTrail",0.4f);
		}
	}
	
	public override void onHit(GameActor actorHit,Vector3 hitPos,Collider hitCollider,float distance)
	{
		if(actorHit!=null)
		{
			actorHit.onHit(this,hitCollider);
		}
		
		// decide what we are hitting, based on hit
		if(actorHit!=null) // hit actor
		{
			// Only hits on an actor activate the weapon; a world hit just chooses the world
			// effect, or none when hitWorldPrefab is unset.
			tmpHitPoolName=getHitEffectPoolName();
			onActivateWeapon();
		}
		else // hit world
		{
			if(hitWorldPrefab!=null)
			{
				tmpHitPoolName=hitWorldPrefab.name;
			}
			else
			{
				tmpHitPoolName=null;
			}
		}
		
		// dispense hit effect
		if(tmpHitPoolName!=null)
		{
			GameObject hitObj=ObjectPoolMgr.instance.retrieveObject(tmpHitPoolName);
			hitObj.transform.position=hitPos;
			ObjectPoolMgr.instance.returnObject(hitObj,2);
		}
	}

	public void startTrail()
	{
		trail.time=1;
	}

	public void stopTrail()
	{
		trail.time=0;
	}
}
