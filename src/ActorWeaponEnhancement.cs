/*
 * Holds optional replacement prefabs and a tint colour for a weapon enhancement. In Awake it makes
 * sure an auto-expanding object pool exists for each assigned prefab, keyed by prefab name. Its
 * getters return those names so ActorWeapon can prefer them over its own prefabs.
 */
using UnityEngine;

public class ActorWeaponEnhancement : MonoBehaviour
{
	public GameObject hitEffectPrefab;
	public GameObject hitWorldPrefab;
	public GameObject projectilePrefab;
	public Color enhanceColor = Color.white;

	void Awake()
	{
		createPools();
	}
	
	/// <summary>
	/// Pools are keyed by prefab name and are created only when missing, so enhancements sharing a
	/// prefab share one pool. Initial sizes are 4 for hit effects, 4 for world hits and 5 for
	/// projectiles. autoExpand is set before reset.
	/// </summary>
	protected void createPools()
	{
		if (hitEffectPrefab != null)
		{
			if (!ObjectPoolMgr.instance.hasPool(hitEffectPrefab.name))
			{				
				ObjectPool pool1 = ObjectPoolMgr.instance.createObjectPool(hitEffectPrefab.name, hitEffectPrefab, 4);
				pool1.autoExpand = true;
				pool1.reset ();
			}
		}

		if (hitWorldPrefab != null)
		{
			if (!ObjectPoolMgr.instance.hasPool(hitWorldPrefab.name))
			{				
				ObjectPool pool2 = ObjectPoolMgr.instance.createObjectPool(hitWorldPrefab.name, hitWorldPrefab, 4);
				pool2.autoExpand = true;
				pool2.reset ();
			}
		}
	
		if (projectilePrefab != null)
		{
			if (!ObjectPoolMgr.instance.hasPool(projectilePrefab.name))
			{				
				ObjectPool pool3 = ObjectPoolMgr.instance.createObjectPool(projectilePrefab.name, projectilePrefab, 5);
				pool3.autoExpand = true;
				pool3.reset ();
			}
		}
	}

	public string getHitEffectPoolName(ItemInstance item)
	{
		if (hitEffectPrefab == null)
		{
			return null;
		}
		
		return hitEffectPrefab.name;
	}

	public string getHitWorldPoolName(ItemInstance item)
	{
		if (hitWorldPrefab == null)
		{
			return null;
		}
		
		return hitWorldPrefab.name;
	}

	public string getProjectilePoolName(ItemInstance item)
	{
		if (projectilePrefab == null)
		{
			return null;
		}
		
		return projectilePrefab.name;
	}
}
