/*
 * Trigger zone that damages any GameActor entering on a listed layer. When blocking is allowed and
 * the actor is blocking, it plays a block reaction instead. It then spawns the effect and can
 * return itself to the pool.
 */
using UnityEngine;

public class EnvironmentEffectDamage : EnvironmentEffect
{
	public bool canBlock;
	public int minDamage=50;
	public int maxDamage=100;
    public bool returnOnHit = false;
	
	void OnTriggerEnter(Collider other) {
		for(int i=0;i<triggerLayers.Length;i++) {
			if(other.gameObject.layer==triggerLayers[i])
			{
				GameActor otherActor=other.gameObject.GetComponent<GameActor>();
				if(otherActor!=null)
				{
					otherActor.isSneaking=false;
					
					GameActor.HitResult result=GameActor.HitResult.Hit;
					if(canBlock)
					{
						if(otherActor.combatState==GameActor.CombatState.BLOCK)
						{
							// Blocked hits take no damage; the block clip is set again below
							// before the shared Play.
							result=GameActor.HitResult.Block;
							
							otherActor.getModel().queueAnimation(GameModel.ANIM_BLOCK_HIT);
                            otherActor.GetComponent<AudioSource>().clip=MyGameMgr.getInstance().clipBlock;

                            otherActor.GetComponent<AudioSource>().Play();
                        }
					}
					
					if(result==GameActor.HitResult.Hit)
					{
						// do damage!
						int damage=-1*UnityEngine.Random.Range(minDamage, maxDamage);
						otherActor.applyHealthChange(damage, null);
						
						otherActor.getModel().queueAnimationByTag(GameModel.ANIM_HIT_RIGHT);
						
						// play hit sound
						otherActor.GetComponent<AudioSource>().clip=SoundPoolMgr.instance.getSoundPoolCombatSource(otherActor.getModel().combatSourcePoolId).getClip(SoundPoolCombatSource.EventId.PAIN);
					}
					else if(result==GameActor.HitResult.Block)
					{
						otherActor.getModel().queueAnimation(GameModel.ANIM_BLOCK_HIT);
						otherActor.GetComponent<AudioSource>().clip=MyGameMgr.getInstance().clipBlock;
					}
					// Every hit or block on an actor plays the actor's AudioSource, so the actor
					// must have one.
					otherActor.GetComponent<AudioSource>().Play();
					
					createEffect(other.transform.position);
				}
				else {
					createEffect(transform.position);
				}

                // Hands this object back to the pool after any listed-layer contact, whether or
                // not an actor was hit.
                if (returnOnHit == true)
                {
                    ObjectPoolMgr.instance.returnObject(gameObject);
                }
			}
		}
	}
}
