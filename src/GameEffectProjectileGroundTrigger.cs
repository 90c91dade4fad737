/*
 * Drives a pooled projectile that flies toward the aimed point and follows the ground height while
 * its Rigidbody is kinematic. configure must run first: it stores the owner and the effect and
 * prepares the hit-effect pool. onActivate then detaches the shot, aims it and starts the clock.
 * Update moves it and hands it back to the pool once duration has passed, while OnTriggerEnter
 * applies the effect to live actors on layers the owner's weapon affects. A hit does not end the
 * flight, so one shot can strike several actors before it expires.
 */
using UnityEngine;

public class GameEffectProjectileGroundTrigger : MonoBehaviour
{
	public GameObject prefabHitEffect;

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
	#endregion attributes

	void Awake ()
	{
		myTransform = this.transform;
		// This is decided once from the prefab's Rigidbody. A non-kinematic body is launched by an
		// impulse in onActivate, and a kinematic one is moved by hand in Update.
		usePhysics = !this.GetComponent<Rigidbody>().isKinematic;
	}

	public void configure( GameActor owner, GameEffect gameEffect )
	{
		this.actorOwner = owner;
		this.gameEffect = gameEffect;

		ObjectPoolMgr.instance.ensurePool( this.prefabHitEffect );
	}

	public void onActivate()
	{
		print ("fired projectile: " + this.gameObject.name );

		this.objRoot = this.gameObject;
		
		myTransform = this.objRoot.transform;
		// The shot is detached from the object it was spawned under, so its movement is in world
		// space and no longer follows the launcher.
		myTransform.parent = null;

		this.gameObject.layer = (int) MyGameMgr.LAYER_PROJECTILE;

		// The default aim is a point 30 units ahead of the main camera. A player with a target
		// aims instead at the target's controller center, raised by a fifth of the controller's
		// height, e.g. 0.4 units for a controller 2 units tall.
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
			// With ForceMode.Impulse the launch speed is speed divided by the body's mass, e.g. 5
			// units per second for a mass of 1, and gravity then bends the path.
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
                    Vector3 pos = this.myTransform.position + dir * speed * Time.deltaTime;
                    float h;
                    if (MyGameMgr.getInstance().getWorldHeight(pos, out h))
                    {
                        // The height is eased toward the ground rather than snapped to it. At 60
                        // fps the factor of 3 per second closes about 5 percent of the gap each
                        // frame. If no ground height is found, the shot does not move that frame.
                        pos.y = Mathf.Lerp(myTransform.position.y, h, 3f * Time.deltaTime);
                        this.myTransform.position = pos;
                    }
                }
            }

            if ((Time.time - this.timeFire) > this.duration)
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
		}
		else if ( this.gameObject.layer == MyGameMgr.LAYER_NPC_MODEL )
		{
			actor = ObjectPoolMgr.findRootObject( other.gameObject ).GetComponent<GameActor>();
		}
		else
		{
			actor = other.GetComponent<GameActor>();
		}

		if ( actor != null )
		{
			if ( actor == actorOwner ) return;

			if ( actor.isDead() ) return;

			if ( this.actorOwner.getWeaponEffectLayerList().containsLayer( actor.gameObject.layer ) )
			{
				this.gameEffect.onTriggerEffectActor( actor );
				createHitEffect( actor.myTransform, actor.myTransform.position + Vector3.up, 2f );
			}
		}
		else
		{
			print ("could not find actor to hit!");
		}
	}

	public void createHitEffect( Transform tHit, Vector3 hitPos, float duration )
	{
		if ( this.prefabHitEffect != null )
		{
			// This works only because configure ensured a pool for this prefab, since the pool is
			// looked up by prefab name.
			GameObject obj = ObjectPoolMgr.instance.retrieveObject( this.prefabHitEffect.name );
			obj.transform.position = hitPos;
			// Parenting the effect to the hit transform makes it follow a moving target until it
			// goes back to the pool after duration seconds.
			obj.transform.parent = tHit;
			
			ObjectPoolMgr.instance.returnObjectSaveParent( obj, duration, duration * 0.5f );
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
}
