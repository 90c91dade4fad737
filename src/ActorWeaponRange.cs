/*
 * Ranged gun. configure builds the effect and projectile pools and assigns animation layers.
 * onReady plays the aim animations and the ready sound. onRelease fires a projectile, plays the
 * shot animation, muzzle effect and sound, and delays the next attack. With showAmmo the
 * projectile is taken at onReady so it shows while aiming; otherwise onRelease takes it just
 * before firing. Update decays recoil and switches weaponLight.
 */
using UnityEngine;

public class ActorWeaponRange : ActorWeapon
{
	public Light weaponLight;
	public GameObject shootEffectPrefab;
	public float shootEffectDuration=1;
	public string animNameReady="aim";
	public string animNameHold="aimhold";
	public string animNameShoot="shoot";
	public float maxRange=30;
	public float shootInterval=0.3f;
	public Transform tShootEffect;
	public AudioClip soundReady;
	public AudioClip soundShoot;
	public AudioClip soundReload;
	public float soundReadyDelay=0;
	public bool showAmmo=false;
	public bool allowZoom=false;
	/// <summary>
	/// Where createProjectile places new ammo; Awake falls back to the weapon's own transform.
	/// </summary>
	public Transform mountAmmo=null;

	/// <summary>
	/// The ammo object last taken from the pool and its projectile component; onRelease and onReset
	/// act on whichever was created last.
	/// </summary>
	protected GameObject objProjectile;
	protected GameTriggerProjectile projectile;
	
	void Awake()
	{
		// cache transform
		myTransform=transform;
		
		// by default, mount ammo at weapon position
		if(mountAmmo==null)
		{
			mountAmmo=transform;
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
	
	protected void createPools()
	{
		// create pool for hit effect
		if(hitEffectPrefab!=null && !ObjectPoolMgr.instance.hasPool(hitEffectPrefab.name))
		{
			// Each pool starts with 4 objects, grows on demand and is keyed by prefab name, so
			// weapons that share a prefab share one pool.
			ObjectPool hitObjectPool=ObjectPoolMgr.instance.createObjectPool(hitEffectPrefab.name,hitEffectPrefab,4);
			hitObjectPool.autoExpand=true;
			hitObjectPool.reset();
		}
		
		// create pool for hit world
		if(hitWorldPrefab!=null && !ObjectPoolMgr.instance.hasPool(hitWorldPrefab.name))
		{
			ObjectPool hitObjectPool=ObjectPoolMgr.instance.createObjectPool(hitWorldPrefab.name,hitWorldPrefab,4);
			hitObjectPool.autoExpand=true;
			hitObjectPool.reset();
		}
		
		// create pool for shoot effect
		if(shootEffectPrefab!=null && !ObjectPoolMgr.instance.hasPool(shootEffectPrefab.name))
		{
			ObjectPool shootEffectPool=ObjectPoolMgr.instance.createObjectPool(shootEffectPrefab.name,shootEffectPrefab,4);
			shootEffectPool.autoExpand=true;
			shootEffectPool.reset();
		}
		
		// create pool for projectile
		if(projectilePrefab!=null && !ObjectPoolMgr.instance.hasPool(projectilePrefab.name))
		{
			ObjectPool shootEffectPool=ObjectPoolMgr.instance.createObjectPool(projectilePrefab.name,projectilePrefab,4);
			shootEffectPool.autoExpand=true;
			shootEffectPool.reset();
		}
	}
	
	public override void configure(GameActor actorOwner)
	{
		actor=actorOwner;
		
		createPools();
		
		// set up animation layers
		if(GetComponent<Animation>()!=null)
		{
			if(GetComponent<Animation>()[GameModel.ANIM_IDLE]!=null)
			{
				// The looping idle and hold clips sit on layer 0 and the one-shot ready and shoot
				// clips on layer 1, so a shot plays over the base pose and the pose shows again
				// when the shot ends.
				GetComponent<Animation>()[GameModel.ANIM_IDLE].layer=0;
				GetComponent<Animation>()[GameModel.ANIM_IDLE].wrapMode=WrapMode.Loop;
			}
			if(GetComponent<Animation>()[animNameReady]!=null)
			{
				GetComponent<Animation>()[animNameReady].layer=1;
				GetComponent<Animation>()[animNameReady].wrapMode=WrapMode.Once;
			}
			if(GetComponent<Animation>()[animNameHold]!=null)
			{
				GetComponent<Animation>()[animNameHold].layer=0;
				GetComponent<Animation>()[animNameHold].wrapMode=WrapMode.Loop;
			}
			if(GetComponent<Animation>()[animNameShoot]!=null)
			{
				GetComponent<Animation>()[animNameShoot].layer=1;
				GetComponent<Animation>()[animNameShoot].wrapMode=WrapMode.Once;
			}
		}
	}
	
	public virtual void createProjectile()
	{
		objProjectile=ObjectPoolMgr.instance.retrieveObject(getProjectilePoolName());
		objProjectile.transform.position=mountAmmo.position;
		objProjectile.transform.rotation=mountAmmo.rotation;
		MountInfo.configureIfExists(objProjectile);
		// Held ammo with a dynamic body would otherwise fall from the mount while it waits to be
		// fired.
		if(!objProjectile.GetComponent<Rigidbody>().isKinematic)
		{
			objProjectile.GetComponent<Rigidbody>().useGravity=false;
		}
		projectile=objProjectile.GetComponentInChildren<GameTriggerProjectile>();
		projectile.configure(this);
	}
	
	public override void onReady()
	{
		if(projectilePrefab==null) return;
		
		// trigger animations
		if(GetComponent<Animation>()!=null)
		{
			if(GetComponent<Animation>()[animNameReady]!=null)
			{
				GetComponent<Animation>().CrossFade(animNameReady,0.05f);
			}
			// Ready plays once on layer 1 while hold starts looping on layer 0, so the aim settles
			// into the held pose.
			if(GetComponent<Animation>()[animNameHold]!=null)
			{
				GetComponent<Animation>().CrossFade(animNameHold,0.05f);
			}
		}
		
		if(showAmmo)
		{
			createProjectile();
		}
		
		if(GetComponent<AudioSource>()!=null)
		{
			if(soundReady!=null)
			{
				GetComponent<AudioSource>().clip=soundReady;
				// PlayDelayed starts the ready sound after soundReadyDelay seconds; the default of
				// 0 plays it at once.
				GetComponent<AudioSource>().PlayDelayed(soundReadyDelay);
			}
		}
	}
	
	public override void onRelease()
	{
		if(projectilePrefab==null) return;
		
		// create projectile
		if(!showAmmo)
		{
			createProjectile();
		}
		
		// play projectile
		projectile.onFire(this,false,objProjectile);
		
		// trigger animations
		if(GetComponent<Animation>()!=null)
		{
			if(GetComponent<Animation>()[animNameShoot]!=null)
			{
				GetComponent<Animation>().CrossFade(animNameShoot,0.05f);
			}
			if(GetComponent<Animation>()[GameModel.ANIM_IDLE]!=null)
			{
				GetComponent<Animation>().CrossFade(GameModel.ANIM_IDLE);
			}
		}
		
		// create shoot effect
		if(shootEffectPrefab!=null)
		{
			GameObject obj=ObjectPoolMgr.instance.retrieveObject(shootEffectPrefab.name);
			obj.transform.position=tShootEffect.position;
			obj.transform.rotation=tShootEffect.rotation;
			// Parenting the muzzle effect to the weapon keeps it on the barrel as the gun moves;
			// it goes back to the pool after shootEffectDuration, with half that value also
			// passed.
			obj.transform.transform.parent=myTransform;
			ObjectPoolMgr.instance.returnObjectSaveParent(obj,shootEffectDuration,shootEffectDuration*0.5f);
		}
		
		// sound for release
		if(GetComponent<AudioSource>()!=null)
		{
			if(soundShoot!=null)
			{
				GetComponent<AudioSource>().clip=soundShoot;
				GetComponent<AudioSource>().Play();
			}
		}
		
		
		// prevent melee attack for a bit
		actor.timerAttack.setMinDelayFromNow(shootInterval);
		
		onActivateWeapon();
	}
	
	public override void onReset()
	{
		if(projectile!=null)
		{
			projectile.resetProjectile(0);
		}
	}
	
	public override void onReload()
	{
		if(GetComponent<AudioSource>()!=null)
		{
			if(soundReload!=null)
			{
				// Played through SoundPoolMgr rather than the weapon's own source, so the weapon's
				// current clip is not replaced.
				SoundPoolMgr.instance.playClip(gameObject,soundReload);
			}
		}
	}
	
	void Update()
	{
		if(actor==null) return;
		
		currentRecoil-=2.0f*Time.deltaTime;
		if(currentRecoil<0)
		{
			currentRecoil=0;
		}
		
		if(weaponLight!=null)
		{
			// update light based on world
			if(LightMgr.instance!=null)
			{
				// The light is on only when LightMgr exists, the world is INDOOR, the owner is the
				// player and its weapons are drawn; every other case switches it off each frame.
				if(LightMgr.instance.worldLightMode==LightMgr.WorldLightMode.INDOOR)
				{
					if(actor.isPlayer() && !actor.sheathedWeapons)
					{
						weaponLight.enabled=true;
					}
					else
					{
						weaponLight.enabled=false;
					}
				}
				else
				{
					weaponLight.enabled=false;
				}
			}
			else
			{
				weaponLight.enabled=false;
			}
		}
	}
}
