/*
 * Fires pooled projectiles like the ranged gun but turns the shoot sound into a loop that follows
 * the fire button. onRelease fires the projectile, plays the shot animation and muzzle effect, and
 * makes soundShoot the current clip at full volume without starting it. Update then loops and
 * plays that clip while the player's attack button is active in the GUN_SHOOT state, and fades it
 * out otherwise. onReload swaps the clip for soundReload, so onRelease checks the clip and puts
 * soundShoot back.
 */
using UnityEngine;

public class ActorWeaponFlamethrower : ActorWeaponRange
{
	public override void onRelease()
	{
		if(projectilePrefab==null) return;
		if(!showAmmo)
		{
			createProjectile();
		}
		
		projectile.onFire(this,false,objProjectile);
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
		
		if(shootEffectPrefab!=null)
		{
			GameObject obj=ObjectPoolMgr.instance.retrieveObject(shootEffectPrefab.name);
			obj.transform.position=tShootEffect.position;
			obj.transform.rotation=tShootEffect.rotation;
			obj.transform.transform.parent=myTransform;
			ObjectPoolMgr.instance.returnObjectSaveParent(obj,shootEffectDuration,shootEffectDuration*0.5f);
		}
		
		// The clip is set only when it differs, so repeated releases during a held trigger don't
		// reset the looping clip; after a reload this restores soundShoot.
		if(GetComponent<AudioSource>().clip!=soundShoot)
		{
			GetComponent<AudioSource>().clip=soundShoot;
			GetComponent<AudioSource>().volume=1.0f;
		}
		
		// Blocks the actor's next attack for shootInterval seconds, 0.3 by default.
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
				GetComponent<AudioSource>().clip=soundReload;
				// Turning looping off keeps the reload sound from repeating; Update loops again
				// only once the clip is soundShoot.
				GetComponent<AudioSource>().loop=false;
				GetComponent<AudioSource>().volume=1.0f;
				GetComponent<AudioSource>().Play();
			}
		}
	}
	
	void Update()
	{
		if(actor==null) return;
		
		// Recoil decays at 2 units per second: a recoil of 0.5 reaches 0 after 0.25 s.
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
		
		if(GameActorPlayer.instance.attackButton.btnState==SimpleButton.ButtonState.BTN_ACTIVATED &&
			GameActorPlayer.instance.combatState==GameActor.CombatState.GUN_SHOOT)
		{
			if(GetComponent<AudioSource>().clip==soundShoot)
			{
				GetComponent<AudioSource>().loop=true;
				if(!GetComponent<AudioSource>().isPlaying)
				{
					GetComponent<AudioSource>().Play();
				}
			}
			// Lerp by deltaTime moves the volume that fraction of the remaining distance each
			// frame: from 0.5 at 60 fps it rises to about 0.508, so the change is gradual.
			GetComponent<AudioSource>().volume=Mathf.Lerp(GetComponent<AudioSource>().volume, 1.0f,Time.deltaTime);
		}
		else if(GameActorPlayer.instance.combatState!=GameActor.CombatState.GUN_RELOAD)
		{
			// When not firing, the loop fades toward silence; during GUN_RELOAD the volume is left
			// alone so the reload sound is not faded.
			GetComponent<AudioSource>().volume=Mathf.Lerp(GetComponent<AudioSource>().volume, 0f,Time.deltaTime);
		}
	}
}
