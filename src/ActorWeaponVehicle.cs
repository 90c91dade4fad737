/*
 * Runs a vehicle-mounted ranged weapon through a ready-then-release cycle. configure must run
 * first: it looks up the weapon's item definition, builds shared object pools for the hit,
 * world-hit, muzzle and projectile prefabs, and sets animation layers and wrap modes. onReady
 * plays the aim and hold animations and the ready sound. When showAmmo is set, onReady also takes
 * a projectile from its pool right away, so it sits visibly at the mount. onRelease consumes ammo
 * if needed and takes the projectile unless it is already shown. It then fires the projectile and
 * plays the shoot animation, muzzle effect and sound; onReset resets the projectile last taken.
 */
using UnityEngine;

public class ActorWeaponVehicle : ActorWeapon
{
	public string itemId;

	public float shootEffectDuration = 1f;

	public bool allowAim;
	public string animNameReady = "aim";
	public string animNameHold  = "aimhold";
	public string animNameShoot = "shoot";
	public float maxRange       = 30f;
	public int   ammoClipShots  = -1;
	public float shootInterval  = .3f;

	public GameObject shootEffectPrefab;
	public Transform  tShootEffect;

	public AudioClip soundReady;
	public AudioClip soundShoot;
	public float     soundReadyDelay;

	public bool      showAmmo;
	public Transform mountAmmo;

	/// <summary>
	/// objProjectile is the pooled root object and projectile is its trigger component. Both are
	/// set only by createProjectile and are never cleared after firing, so onReset always acts on
	/// the last one created.
	/// </summary>
	protected GameObject objProjectile;

	protected GameTriggerProjectile projectile;

	public bool allowZoom;

	void Awake()
	{
		myTransform = transform;

		// Projectiles spawn at the weapon's own transform when no ammo mount is assigned.
		if( mountAmmo == null )
		{
			mountAmmo = transform;
		}
	}

	public override Attribute.AttributeId getCoreAttributeId()
	{
		return Attribute.AttributeId.AGILITY;
	}

	public override Attribute.AttributeId getBonusAttributeId()
	{
		return Attribute.AttributeId.RANGE_DAMAGE_BONUS;
	}

	public override ActorWeapon.WeaponType getWeaponType()
	{
		return ActorWeapon.WeaponType.RANGED;
	}

	public override string getHitEffectPoolName()
	{
		return hitEffectPrefab.name;
	}

	public override string getHitWorldPoolName()
	{
		return hitWorldPrefab.name;
	}

	/// <summary>
	/// Pools are keyed by prefab name and created only when no pool of that name exists, so weapons
	/// sharing a prefab reuse one pool; each starts with 4 objects and grows on demand.
	/// </summary>
	protected void createPools()
	{
		if( hitEffectPrefab != null && ! ObjectPoolMgr.instance.hasPool( hitEffectPrefab.name ) )
		{
			ObjectPool pool = ObjectPoolMgr.instance.createObjectPool( hitEffectPrefab.name, hitEffectPrefab, 4 );
			pool.autoExpand = true;
			pool.reset();
		}

		if( hitWorldPrefab != null && ! ObjectPoolMgr.instance.hasPool( hitWorldPrefab.name ) )
		{
			ObjectPool pool = ObjectPoolMgr.instance.createObjectPool( hitWorldPrefab.name, hitWorldPrefab, 4 );
			pool.autoExpand = true;
			pool.reset();
		}

		if( shootEffectPrefab != null && ! ObjectPoolMgr.instance.hasPool( shootEffectPrefab.name ) )
		{
			ObjectPool pool = ObjectPoolMgr.instance.createObjectPool( shootEffectPrefab.name, shootEffectPrefab, 4 );
			pool.autoExpand = true;
			pool.reset();
		}

		if( projectilePrefab != null && ! ObjectPoolMgr.instance.hasPool( projectilePrefab.name ) )
		{
			ObjectPool pool = ObjectPoolMgr.instance.createObjectPool( projectilePrefab.name, projectilePrefab, 4 );
			pool.autoExpand = true;
			pool.reset();
		}
	}

	public override void configure( GameActor actorOwner )
	{
		actor = actorOwner;

		itemDefWeapon = ( ItemDefWeapon )ItemDefMgr.getItemDef( itemId );

		createPools();

		// Ready and shoot play once on layer 1, so they show over the looping idle and hold clips
		// on layer 0; a clip missing from the Animation is skipped.
		if( GetComponent<Animation>() != null )
		{
			if( GetComponent<Animation>()[ GameModel.ANIM_IDLE ] != null )
			{
				GetComponent<Animation>()[ GameModel.ANIM_IDLE ].layer = 0;
				GetComponent<Animation>()[ GameModel.ANIM_IDLE ].wrapMode = WrapMode.Loop;
			}

			if( GetComponent<Animation>()[ animNameReady ] != null )
			{
				GetComponent<Animation>()[ animNameReady ].layer = 1;
				GetComponent<Animation>()[ animNameReady ].wrapMode = WrapMode.Once;
			}

			if( GetComponent<Animation>()[ animNameHold ] != null )
			{
				GetComponent<Animation>()[ animNameHold ].layer = 0;
				GetComponent<Animation>()[ animNameHold ].wrapMode = WrapMode.Loop;
			}

			if( GetComponent<Animation>()[ animNameShoot ] != null )
			{
				GetComponent<Animation>()[ animNameShoot ].layer = 1;
				GetComponent<Animation>()[ animNameShoot ].wrapMode = WrapMode.Once;
			}
		}
	}

	public virtual void createProjectile()
	{
		objProjectile = ObjectPoolMgr.instance.retrieveObject( projectilePrefab.name );
		objProjectile.transform.position = mountAmmo.position;
		objProjectile.transform.rotation = mountAmmo.rotation;

		MountInfo.configureIfExists( objProjectile );

		// Gravity is switched off only for non-kinematic bodies, so a physics-driven projectile is
		// not pulled down while it sits at the mount or flies.
		if( ! objProjectile.GetComponent<Rigidbody>().isKinematic )
		{
			objProjectile.GetComponent<Rigidbody>().useGravity = false;
		}

		// The trigger component may sit on a child of the pooled object, and it is told its owning
		// weapon before it can be fired.
		projectile = objProjectile.GetComponentInChildren<GameTriggerProjectile>();
		projectile.configure( this );
	}

	public override void onReady()
	{
		if( projectilePrefab == null )
		{
			return;
		}

		if( GetComponent<Animation>() != null )
		{
			if( GetComponent<Animation>()[ animNameReady ] != null )
			{
				GetComponent<Animation>().CrossFade( animNameReady, .05f );
			}

			// Hold is cross-faded right after ready; because ready is on the higher layer and
			// plays once, it shows on top, and hold carries on beneath it.
			if( GetComponent<Animation>()[ animNameHold ] != null )
			{
				GetComponent<Animation>().CrossFade( animNameHold, .05f );
			}
		}

		if( showAmmo )
		{
			createProjectile();
		}

		if( GetComponent<AudioSource>() != null && soundReady != null )
		{
			GetComponent<AudioSource>().clip = soundReady;
			GetComponent<AudioSource>().PlayDelayed( soundReadyDelay );
		}
	}

	public override void onRelease()
	{
		if( projectilePrefab == null )
		{
			return;
		}

		// When the weapon names an ammo item, the item found in the owner's inventory is consumed
		// from the player's inventory. If that fails, the shot is dropped and no effect plays. No
		// ammo item means unlimited shots.
		if( Util.isValid( itemDefWeapon.ammoItem ) )
		{
			if( ! GameActorPlayer.instance.inventory.consumeItemInstance( actor.inventory.findItembyId( itemDefWeapon.ammoItem ) ) )
			{
				return;
			}
		}

		// With showAmmo, the projectile already exists from onReady; otherwise it is created only
		// now, after the ammo check has passed.
		if( ! showAmmo )
		{
			createProjectile();
		}

		projectile.onFire( this, false, objProjectile );

		if( GetComponent<Animation>() != null )
		{
			if( GetComponent<Animation>()[ animNameShoot ] != null )
			{
				GetComponent<Animation>().CrossFade( animNameShoot, .05f );
			}

			// Idle is cross-faded right after shoot; since shoot is on layer 1, it still plays
			// once over the idle loop.
			if( GetComponent<Animation>()[ GameModel.ANIM_IDLE ] != null )
			{
				GetComponent<Animation>().CrossFade( GameModel.ANIM_IDLE );
			}
		}

		if( shootEffectPrefab != null )
		{
			GameObject fire = ObjectPoolMgr.instance.retrieveObject( shootEffectPrefab.name );

			fire.transform.position = tShootEffect.position;
			fire.transform.rotation = tShootEffect.rotation;
			// The muzzle effect is parented to the weapon so it follows the vehicle, then handed
			// back to its pool with shootEffectDuration and half of it, e.g. 1 and 0.5 seconds by
			// default.
			fire.transform.parent = myTransform;

			ObjectPoolMgr.instance.returnObjectSaveParent( fire, shootEffectDuration, shootEffectDuration * .5f );
		}

		if( GetComponent<AudioSource>() != null && soundShoot != null )
		{
			GetComponent<AudioSource>().clip = soundShoot;
			GetComponent<AudioSource>().Play();
		}
	}

	public override bool canAim()
	{
		return allowAim;
	}

	public override void onReset()
	{
		// Only the most recently created projectile is reset; if none was ever created, nothing
		// happens.
		if( projectile != null )
		{
			projectile.resetProjectile( 0 );
		}
	}

	void Update()
	{
		if( actor == null )
		{
			return;
		}

		// Recoil is cleared every frame once the weapon has an owner, so it never builds up
		// between shots.
		currentRecoil = 0f;
	}
}
