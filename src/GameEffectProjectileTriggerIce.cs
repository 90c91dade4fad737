/*
 * Fires a pooled ice projectile that freezes the actor it strikes. configure prepares pools for
 * both the hit effect and the shatter effect, onActivate aims and launches the shot, and Update
 * moves kinematic shots and expires them after duration. A world hit triggers the effect on the
 * struck object and recycles the shot after 4 seconds. A hit on a valid actor applies the effect,
 * and doFreeze starts runFreeze. The shot is then held back from the pool until the freeze has had
 * time to finish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameEffectProjectileTriggerIce : MonoBehaviour
{
	public GameObject prefabHitEffect;
    public GameObject prefabIceShatterEffect;
    public Material matIce;

    protected Material matSaved;
	protected GameObject objRoot;
	protected GameActor actorOwner;
	protected GameEffect gameEffect;
	protected Vector3 dir;
	protected bool isFired;
	protected float timeFire;
	protected bool usePhysics;

	protected Transform myTransform;

	#region attributes
	public float speed = 5.0f;
	public float duration = 3f;
    public float freezeTargetDuration = 3f;
	#endregion attributes

	void Awake ()
	{
		myTransform = this.transform;
		usePhysics = !this.GetComponent<Rigidbody>().isKinematic;
	}

	public void configure( GameActor owner, GameEffect gameEffect )
	{
		this.actorOwner = owner;
		this.gameEffect = gameEffect;

		ObjectPoolMgr.instance.ensurePool( this.prefabHitEffect );
        // This pool has to exist before any hit, because runFreeze retrieves the shatter effect
        // from it by prefab name.
        ObjectPoolMgr.instance.ensurePool(this.prefabIceShatterEffect);
	}

	public void onActivate()
	{
		print ("fired projectile: " + this.gameObject.name );

		this.objRoot = this.gameObject;
		
		myTransform = this.objRoot.transform;
		myTransform.parent = null;

        this.gameObject.layer = (int) MyGameMgr.LAYER_PROJECTILE;

		// The shot aims 30 units along the camera's view, or at a player's target, where it is
		// raised by a fifth of the controller height above its center.
		Vector3 targetPos = CameraMgr.instance.camMain.transform.position + CameraMgr.instance.camMain.transform.forward * 30f;
		if ( this.actorOwner.isPlayer() && this.actorOwner.asPlayer().actorTarget != null )
		{
			targetPos = this.actorOwner.asPlayer().actorTarget.myTransform.position + this.actorOwner.asPlayer().actorTarget.getCharacterController().center;
			targetPos.y += this.actorOwner.asPlayer().actorTarget.getCharacterController().bounds.size.y * 0.2f; // hit at center of mass
		}
		
		dir = targetPos - myTransform.position;
		dir = dir.normalized;

		myTransform.rotation = Quaternion.LookRotation( dir );

		if ( this.usePhysics )
		{
			this.GetComponent<Rigidbody>().isKinematic = false;
			this.GetComponent<Rigidbody>().useGravity = true;
			this.GetComponent<Rigidbody>().AddForce( dir * speed, ForceMode.Impulse );
		}

		timeFire = Time.time;
		isFired = true;

		if ( GetComponent<AudioSource>() != null )
		{
			GetComponent<AudioSource>().Play();
		}
    }

	void Update()
	{
		if ( this.isFired )
		{
			if (this.GetComponent<Rigidbody>().isKinematic)
			{
				{
					this.myTransform.position = this.myTransform.position + dir * speed * Time.deltaTime;
				}
			}

			if ( (Time.time - this.timeFire) > this.duration )
			{
				this.resetProjectile(0);
            }
		}
	}
	
	void OnTriggerEnter( Collider other )
	{
		if ( !this.isFired )
		{
			return;
		}

		if ( this.actorOwner == null ) return;
		if ( other.gameObject == this.actorOwner.gameObject ) return;

		GameActor actor = null;

		print ("projectile " + this.gameObject.name + " hit: " + other.gameObject.name + " root object: " + ObjectPoolMgr.findRootObject(other.gameObject).name );

		if ( other.gameObject.layer == MyGameMgr.LAYER_WORLD ||
		     other.gameObject.layer == MyGameMgr.LAYER_WORLD_OBJECT )
		{
			// The burst is placed at the projectile's own position, because a world surface has no
			// actor center, and it is parented to the struck object.
			this.createHitEffect(other.gameObject.transform, this.myTransform.position, 2f);

            // trigger effect in object also
            this.gameEffect.onTriggerEffect(other.gameObject);

            // A world hit spends the shot, which goes back to the pool after 4 seconds.
            this.resetProjectile(4);
            return;
        }
		else if ( other.gameObject.layer == MyGameMgr.LAYER_NPC_MODEL )
		{
			actor = ObjectPoolMgr.findRootObject( other.gameObject ).GetComponent<GameActor>();
		}
		else
		{
			actor = other.GetComponent<GameActor>();
		}

		if ( actor != null )
		{
			if ( actor == actorOwner )
            {
                return;
            }

            if (actor.isDead())
            {
                return;
            }

			// A frozen actor is passed over without spending the shot, so the shot keeps flying
			// and the freeze is not started again on the same target.
			if ( actor.isFrozen() )
            {
                return;
            }

			if ( this.actorOwner.getWeaponEffectLayerList().containsLayer( actor.gameObject.layer ) )
			{
				this.gameEffect.onTriggerEffectActor( actor );
				createHitEffect( actor.myTransform, actor.myTransform.position + Vector3.up, 2f );
				doFreeze( actor );
				// The return waits freezeTargetDuration plus one second, e.g. 3 + 1 = 4 seconds.
				// This component is stored as the freeze state's comp, and runFreeze runs as a
				// coroutine on it.
				this.resetProjectile(freezeTargetDuration + 1f);
            }
            else
            {
                // An actor on a layer the owner's weapon does not affect still spends the shot.
                // The shot is recycled after 1 second with no effect.
                this.resetProjectile(1f);
            }
		}
		else
		{
			print ("could not find actor to hit!");
		}
    }

    public void createHitEffect(Transform tHit, Vector3 hitPos, float duration)
    {
        if (this.prefabHitEffect != null)
        {
			GameObject obj = ObjectPoolMgr.instance.retrieveObject( this.prefabHitEffect.name );
			obj.transform.position = hitPos;
			obj.transform.parent = tHit;

			ObjectPoolMgr.instance.returnObjectSaveParent(obj, duration, duration * 0.5f);
        }
    }

	public void resetProjectile( float returnDelay )
	{
		this.isFired = false;

		if ( !this.GetComponent<Rigidbody>().isKinematic )
		{
			this.GetComponent<Rigidbody>().velocity = Vector3.zero;
			this.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			this.GetComponent<Rigidbody>().useGravity = false;
			this.GetComponent<Rigidbody>().isKinematic = true;
		}
		
		ObjectPoolMgr.instance.returnObjectSaveParent( this.gameObject, returnDelay, returnDelay * 0.5f );
	}

	protected void doFreeze( GameActor actorHit )
	{
		// The particles on the shot are switched off so it stops showing while it waits out the
		// long return delay.
		GameUtil.disableAllParticleEffects( this.gameObject );

		StartCoroutine( runFreeze( actorHit ) );
	}

	IEnumerator runFreeze( GameActor actorHit )
	{
		if ( actorHit.getStateMgr() != null )
		{
            // The hit through onHitAbility and the shatter burst at the actor's controller center
            // happen at once. The freeze itself begins 0.1 seconds later.
            actorHit.onHitAbility(this.actorOwner, -10, 5f);
			
			GameObject objShatter = ObjectPoolMgr.instance.retrieveObject( this.prefabIceShatterEffect.name );
			objShatter.transform.position = actorHit.myTransform.position + actorHit.getCharacterController().center;
			ObjectPoolMgr.instance.returnObject( objShatter, 2f, 1f );
			
			yield return new WaitForSeconds(0.1f);
			
			// The actor is checked again after the wait because the hit just applied may have
			// killed it. A dead actor is not put into the freeze state.
			if ( !actorHit.isDead() )
			{
				ActorStateDataSimple stateData = new ActorStateDataSimple();
                stateData.fData = freezeTargetDuration;
				stateData.comp = this;
				// The state data is set before readyState so the freeze state can read its length,
				// freezeTargetDuration seconds, and the component that caused it.
				actorHit.getStateMgr().setStateData( ActorState.StateId.FREEZE, stateData );
				actorHit.getStateMgr().readyState( ActorState.StateId.FREEZE );
			}
		}
		yield return null;
	}
	
}
