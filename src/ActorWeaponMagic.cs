/*
 * Spell weapon whose release launches a pooled projectile for the Projectile effect type and
 * otherwise only activates the weapon. configure must run first: it builds the hit-effect pool and
 * a projectile pool whose projectiles are already configured with this weapon. handleProjectile
 * takes one, binds it to this weapon, places it at the weapon and fires it. When a projectile reports a hit,
 * onHit forwards it to the struck actor and spawns a pooled hit effect at the hit point.
 */
using UnityEngine;

public class ActorWeaponMagic : ActorWeapon
{
	public enum MagicEffectType
	{
		Projectile=0,
		MeleeAttack,
		Spray,
		AOE,
		Self
	};
	public MagicEffectType magicEffectType;

	protected GameObject objProjectile;
	protected GameTriggerProjectile projectile;
	
	void Awake()
	{
		// cache transform
		myTransform=transform;
	}
	
	public override Attribute.AttributeId getBonusAttributeId()
	{
		return Attribute.AttributeId.ENERGY_BONUS;
	}
	
	public override Attribute.AttributeId getCoreAttributeId()
	{
		return Attribute.AttributeId.INTELLECT;
	}
	
	public override ActorWeapon.WeaponType getWeaponType()
	{
		return ActorWeapon.WeaponType.MAGIC;
	}
	
	public override void configure(GameActor actorOwner)
	{
		actor=actorOwner;
		
		// create pool for hit effect
		if(hitEffectPrefab!=null && !ObjectPoolMgr.instance.hasPool(getHitEffectPoolName()))
		{
			ObjectPool hitObjectPool=ObjectPoolMgr.instance.createObjectPool(getHitEffectPoolName(),hitEffectPrefab,4);
			hitObjectPool.autoExpand=true;
			hitObjectPool.reset();
		}
		
		// create pool for projectile
		if(projectilePrefab!=null && !ObjectPoolMgr.instance.hasPool(getProjectilePoolName()))
		{
			ObjectPool projObjectPool=ObjectPoolMgr.instance.createObjectPool(getProjectilePoolName(),projectilePrefab,5);
			// Projectiles are bound to this weapon only while the pool is being created; entries
			// that autoExpand adds later don't pass through this loop.
			foreach(ObjectPoolEntry entry in projObjectPool.list)
			{
				GameTriggerProjectile[] projList=entry.obj.GetComponentsInChildren<GameTriggerProjectile>();
				for(int i=0;i<projList.Length;i++)
				{
					projList[i].configure(this);
				}
			}
			projObjectPool.autoExpand=true;
			projObjectPool.reset();
		}
	}
	
	public override void onReady()
	{
	}
	
	public override void onRelease()
	{
		// MeleeAttack, Spray, AOE and Self get no handling here and still reach onActivateWeapon.
		if(magicEffectType==MagicEffectType.Projectile)
		{
			handleProjectile();
		}	
		
		onActivateWeapon();
	}
	
	protected void handleProjectile()
	{
		if(projectilePrefab==null) return;
		
		objProjectile=ObjectPoolMgr.instance.retrieveObject(getProjectilePoolName());
		projectile=objProjectile.GetComponentInChildren<GameTriggerProjectile>();
		projectile.configure(this);
		objProjectile.transform.position=myTransform.position;
		objProjectile.transform.rotation=myTransform.rotation;
		projectile.onFire(this,false,objProjectile);
	}
	
	public override void onHit(GameActor actorHit, Vector3 hitPos,Collider hitCollider,float distance)
	{
		// call hit
		if(actorHit!=null) actorHit.onHit(this,hitCollider);
		// create hit effect
		createMagicHitEffect(actorHit,hitPos);
	}
	
	public void createMagicHitEffect(GameActor actorHit, Vector3 hitPos)
	{
		// dispense hit effect
		if(hitEffectPrefab!=null)
		{
			GameObject hitObj=ObjectPoolMgr.instance.retrieveObject(getHitEffectPoolName());
			hitObj.transform.position=hitPos;
			// Parenting the effect to a living actor makes it follow that actor; the effect for a
			// dead actor stays at hitPos in world space.
			if(actorHit!=null && !actorHit.isDead())
			{
				hitObj.transform.parent=actorHit.myTransform;
			}
			ObjectPoolMgr.instance.returnObjectSaveParent(hitObj,2,1);
		}
	}
}
