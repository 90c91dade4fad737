/*
 * Base behaviour for a weapon an actor holds. It keeps the item instance and definition set
 * through setItemInstanceWeapon, and gives melee defaults through virtual hooks that subclasses
 * override. A hit is passed on to the struck actor and a pooled hit effect is spawned. Pool names
 * come from the item's enhancement first and fall back to this weapon's own prefabs. Each
 * activation spends energy or ammo and counts down enhancement charges. setItemInstanceWeapon must
 * run before getHitWorldPoolName, getProjectilePoolName or onActivateWeapon, because they read
 * itemInstanceWeapon without a null check.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActorWeapon : MonoBehaviour
{
	public enum WeaponType
	{
		MELEE,
		RANGED,
		MAGIC
	}

	public GameActor actor;
	public ActorWeaponEnhancement weaponEnhancement;
	public GameObject hitEffectPrefab;
	public GameObject hitWorldPrefab;
	public GameObject projectilePrefab;
	public float knockdownBaseChance;
	public float knockbackPower = 5f;
	public float cameraShakePower;
	public float cameraShakeDuration;
	public float hitEffectDuration = 0.5f;
	public float recoilForce = 0.1f;
	
	public float currentRecoil;
	
	public Renderer renderEnhancement;

	protected Transform myTransform;
	
	protected ItemInstance itemInstanceWeapon;
	protected ItemDefWeapon itemDefWeapon;

	/// <summary>
	/// Scratch list reused on every activation, so expired enhancements can be collected during the
	/// foreach and removed only after it ends; removing them inside the loop would change
	/// listEnhancements while it is being enumerated.
	/// </summary>
	protected List<ItemEnhancement> listRemove = new List<ItemEnhancement>();

	void Awake()
	{
		myTransform = transform;
	}

	public void setItemInstanceWeapon(ItemInstance item, ItemDefWeapon def)
	{
		itemInstanceWeapon = item;
		itemDefWeapon = def;
	}

	public ItemInstance getItemInstanceWeapon()
	{
		return itemInstanceWeapon;
	}

	public ItemDefWeapon getItemDefWeapon()
	{
		return itemDefWeapon;
	}
	
	public virtual ActorWeapon.WeaponType getWeaponType()
	{
		return ActorWeapon.WeaponType.MELEE;
	}
	
	public virtual void configure(GameActor actorOwner)
	{
	}
	
	public virtual void onSwing()
	{
	}

	public virtual void onReady()
	{
	}

	public virtual void onReload()
	{
	}

	public virtual void onRelease()
	{
	}

	public virtual void onReset()
	{
	}
		
	/// <summary>
	/// The falloff factor is 1 - distance / 10: distance 4 gives 0.6, 10 gives 0, and anything past
	/// 10 gives a negative factor. The hit effect is spawned even when no actor was hit.
	/// </summary>
	public virtual void onHit (GameActor actorHit, Vector3 hitPos, Collider hitCollider, float distance)
	{
		if (actorHit != null)
		{
			actorHit.onHit(this, hitCollider, 1- distance / 10); // NOTE: hack to give some range falloff
		}
		
		createHitEffect(hitPos, hitEffectDuration);
	}
	
	/// <summary>
	/// LookAt runs while the pooled object is still at its old position, so it faces from there
	/// toward hitPos before it is moved. returnObject receives the duration and half of it, e.g.
	/// 0.5 and 0.25 for the default hitEffectDuration.
	/// </summary>
	public void createHitEffect(Vector3 hitPos, float duration)
	{
		if (hitEffectPrefab != null)
		{
			GameObject g = ObjectPoolMgr.instance.retrieveObject(getHitEffectPoolName());
			

			g.transform.LookAt(hitPos);

			g.transform.position = hitPos;

			ObjectPoolMgr.instance.returnObject(g, duration, duration * 0.5f);
		}
	}
	
	/// <summary>
	/// Takes an explicit pool name: no prefab check and no orientation, only placement and timed
	/// return.
	/// </summary>
	public void createHitEffect(string poolName, Vector3 hitPos, float duration)
	{
		GameObject g = ObjectPoolMgr.instance.retrieveObject(poolName);
		
		g.transform.position = hitPos;
		
		ObjectPoolMgr.instance.returnObject(g, duration, duration * 0.5f);
	}

	public virtual Attribute.AttributeId getCoreAttributeId()
	{
		return Attribute.AttributeId.STRENGTH;
	}

	public virtual Attribute.AttributeId getBonusAttributeId()
	{
		return Attribute.AttributeId.MELEE_DAMAGE_BONUS;
	}
	
	public virtual bool canAim()
	{
		return true;
	}
	
	public virtual string getHitEffectPoolName()
	{
		if (hitEffectPrefab != null)
		{
			return hitEffectPrefab.name;
		}
		
		return null;
	}

	/// <summary>
	/// A non-null name from the enhancement wins, then this weapon's own prefab name; null means
	/// neither supplies one.
	/// </summary>
	public virtual string getHitWorldPoolName()
	{
		if (itemInstanceWeapon.getActorWeaponEnhancement() != null)
		{
			string poolName = itemInstanceWeapon.getActorWeaponEnhancement().getHitWorldPoolName(itemInstanceWeapon);
			if (poolName != null)
			{
				return poolName;
			}
		}
		
		if (hitWorldPrefab != null)
		{
			return hitWorldPrefab.name;
		}
		
		return null;
	}
	
	public string getProjectilePoolName()
	{
		if (itemInstanceWeapon.getActorWeaponEnhancement() != null)
		{
			string poolName = itemInstanceWeapon.getActorWeaponEnhancement().getProjectilePoolName(itemInstanceWeapon);
			if (poolName != null)
			{
				return poolName;
			}
		}
		
		if (projectilePrefab != null)
		{
			return projectilePrefab.name;
		}
		
		return null;
	}

	/// <summary>
	/// Energy cost is energyPerShot times the ENERGY_BONUS factor, truncated to int: 10 × 0.8 gives
	/// 8. Energy is clamped at 0 rather than blocking the shot. An ammo weapon consumes whatever
	/// inventory entry matches ammoItem.
	/// </summary>
	protected void onActivateWeapon()
	{
		if (itemDefWeapon.isEnergyWeapon())
		{
			itemInstanceWeapon.currentEnergy -= (int)(itemDefWeapon.energyPerShot * actor.attMgr.getAttributeValueAsPercentFactorNegative(Attribute.AttributeId.ENERGY_BONUS));
			
			if (itemInstanceWeapon.currentEnergy < 0)
			{
			    itemInstanceWeapon.currentEnergy = 0;
			}
		}
		else if (itemDefWeapon.isAmmoWeapon())
		{
			actor.inventory.consumeItemInstance(actor.inventory.findItembyId(itemDefWeapon.ammoItem));
		}

		if (itemInstanceWeapon.listEnhancements.Count < 1) { return; }

		listRemove.Clear();
		
		// Only enhancements with positive charges are counted down; those at 0 or below are left
		// alone and never removed here. One that drops from 1 to 0 expires.
		foreach (ItemEnhancement ie in itemInstanceWeapon.listEnhancements)
		{
			if (ie.currentCharges > 0)
			{
				ie.currentCharges--;
				
				if (ie.currentCharges == 0)
				{
					listRemove.Add(ie);
				}
			}
		}
		
		// A single message is logged however many enhancements expired, and only for the player.
		if (actor.isPlayer() && listRemove.Count > 0)
		{
			GameEventLog.instance.onGameEvent("Your enchantment expired.");
		}
		
		foreach (ItemEnhancement ie in listRemove)
		{
			itemInstanceWeapon.removeEnhancement(ie);
		}

		listRemove.Clear();
	}

	protected void createPoolable(GameObject obj)
	{
	}
}
