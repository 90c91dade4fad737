/*
 * Ranged weapon that always holds a loaded projectile. configure poses the idle clip and creates
 * the first projectile. onReady and onRelease call ensureProjectile so that one exists before use.
 * onRelease fires it and then drops the references, so the next call takes another object from the
 * pool.
 */
using UnityEngine;

public class ActorWeaponRangePreloaded : ActorWeaponRange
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
			// Playing idle, jumping to its 1 s mark and blending at full weight shows the rest
			// pose at once instead of easing into it.
			GetComponent<Animation>().CrossFade(GameModel.ANIM_IDLE);
			GetComponent<Animation>().clip=GetComponent<Animation>().GetClip(GameModel.ANIM_IDLE);
			GetComponent<Animation>().Play();
			GetComponent<Animation>()[GameModel.ANIM_IDLE].time=1f;
			GetComponent<Animation>().Blend(GameModel.ANIM_IDLE,1);
		}
		
		// create projectile immediately
		ensureProjectile();
	}
	
	protected void ensureProjectile()
	{
		// A new projectile is taken when none is held or when the held object is no longer active;
		// the prints only report which case happened.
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
		
		// play projectile
		projectile.onFire(this,false,objProjectile);
		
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
			// Unlike the base gun, the muzzle effect here is not parented and uses the fixed times
			// 1.0 and 0.5 instead of shootEffectDuration.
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
	
	/// <summary>
	/// Empty, so the held projectile is left as it is instead of being reset as in
	/// ActorWeaponRange.
	/// </summary>
	public override void onReset()
	{
	}
}
