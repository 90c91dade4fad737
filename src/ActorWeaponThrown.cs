/*
 * Throwable weapon whose ammo waits in the hand as a kinematic child of mountAmmo and becomes a
 * physics body when released. configure poses the idle clip and creates the first projectile.
 * onReady and onRelease call ensureProjectile so that ammo is always held. onRelease makes the
 * body dynamic with gravity, fires it with true where the other guns pass false, plays the throw
 * animation, effect and ready sound, and then clears the references so the next throw takes a new
 * object from the pool.
 */
using UnityEngine;

public class ActorWeaponThrown : ActorWeaponRange
{
	public override void configure(GameActor actorOwner)
	{
		actor=actorOwner;
		
		createPools();
		
		// set up animation layers
		if(GetComponent<Animation>()!=null)
		{
			if(GetComponent<Animation>()[GameModel.ANIM_IDLE]!=null)
			{
				GetComponent<Animation>()[GameModel.ANIM_IDLE].layer=0;
				GetComponent<Animation>()[GameModel.ANIM_IDLE].wrapMode=WrapMode.Loop;
			}
			if(GetComponent<Animation>()[animNameShoot]!=null)
			{
				GetComponent<Animation>()[animNameShoot].layer=1;
				GetComponent<Animation>()[animNameShoot].wrapMode=WrapMode.Once;
			}
		}

		// play idle animation to show at rest state
		if(GetComponent<Animation>()!=null && GetComponent<Animation>()[GameModel.ANIM_IDLE]!=null)
		{
			GetComponent<Animation>().CrossFade(GameModel.ANIM_IDLE);
			GetComponent<Animation>().clip=GetComponent<Animation>().GetClip(GameModel.ANIM_IDLE);
			GetComponent<Animation>().Play();
			GetComponent<Animation>()[GameModel.ANIM_IDLE].time=1f;
			GetComponent<Animation>().Blend(GameModel.ANIM_IDLE,1);
		}
		// create projectile immediately
		ensureProjectile();
	}
	
	public override void createProjectile()
	{
		objProjectile=ObjectPoolMgr.instance.retrieveObject(getProjectilePoolName());
		// Because the held ammo is kinematic and parented to mountAmmo, it follows the hand
		// without physics moving it.
		objProjectile.GetComponent<Rigidbody>().isKinematic=true;
		objProjectile.transform.position=mountAmmo.position;
		objProjectile.transform.rotation=mountAmmo.rotation;
		objProjectile.transform.parent=mountAmmo;
		MountInfo.configureIfExists(objProjectile);
		if(!objProjectile.GetComponent<Rigidbody>().isKinematic)
		{
			objProjectile.GetComponent<Rigidbody>().useGravity=false;
		}
		projectile=objProjectile.GetComponentInChildren<GameTriggerProjectile>();
		projectile.configure(this);
	}
	
	/// <summary>
	/// Same rule as in ActorWeaponRangePreloaded: create ammo when nothing is held or the held
	/// object is inactive; the prints are diagnostics only.
	/// </summary>
	protected void ensureProjectile()
	{
		if(objProjectile==null)
		{
			print("objProjectile is null, create");
			createProjectile();
		}
		else if(!objProjectile.active)
		{
			print("objProjectile is not active, create");
			createProjectile();
		}
		
		if(projectile==null)
		{
			print("projectile is null still");
		}
	}
	
	public override void onReady()
	{
		ensureProjectile();
		if(GetComponent<Animation>()!=null && GetComponent<Animation>()[GameModel.ANIM_IDLE]!=null)
		{
			GetComponent<Animation>().CrossFade(GameModel.ANIM_IDLE);
		}
	}
	
	public override void onRelease()
	{
		ensureProjectile();

		// Switching off kinematic hands the ammo to physics; velocity and spin are then zeroed so
		// any motion left on the pooled body doesn't add to the throw started by onFire.
		objProjectile.GetComponent<Rigidbody>().isKinematic=false;
		// reset velocity
		objProjectile.GetComponent<Rigidbody>().velocity=Vector3.zero;
		objProjectile.GetComponent<Rigidbody>().angularVelocity=Vector3.zero;
		objProjectile.GetComponent<Rigidbody>().useGravity=true;
		
		// play projectile
		projectile.onFire(this,true,objProjectile);
		
		// play shoot animation
		if(GetComponent<Animation>()!=null && GetComponent<Animation>()[animNameShoot]!=null)
		{
			GetComponent<Animation>().CrossFade(animNameShoot,0.05f);
		}
		
		// create shoot effect
		if(shootEffectPrefab!=null)
		{
			GameObject obj=ObjectPoolMgr.instance.retrieveObject(shootEffectPrefab.name);
			obj.transform.position=tShootEffect.position;
			obj.transform.rotation=tShootEffect.rotation;
			// The throw effect is placed at tShootEffect without parenting and returned with the
			// fixed times 1.0 and 0.5.
			ObjectPoolMgr.instance.returnObject(obj,1.0f,0.5f);
		}
		
		// delayed sound for ready next shot
		if(GetComponent<AudioSource>()!=null)
		{
			if(soundReady!=null)
			{
				GetComponent<AudioSource>().clip=soundReady;
				GetComponent<AudioSource>().PlayDelayed(soundReadyDelay);
			}
		}
		
		// clear projectile so it will need to be recreated even if it is not being shown
		objProjectile=null;
		projectile=null;
		
		onActivateWeapon();
	}
	
	public override void onReset()
	{
		// After a throw, projectile is null, so this only resets ammo that is still held in the
		// hand.
		if(projectile!=null)
		{
			projectile.resetProjectile(0);
		}
	}
}
