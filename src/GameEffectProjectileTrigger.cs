/*
 * Moves a pooled projectile in a straight line toward the aimed point and spends it on the first
 * actor it touches. configure stores the owner and the effect and prepares the hit-effect pool,
 * and onActivate detaches the shot, aims it and starts the clock. Update glides kinematic shots by
 * hand, while non-kinematic shots are carried by the launch impulse. Either kind returns to the
 * pool when duration runs out. OnTriggerEnter resolves the actor from the root of whatever it
 * touched. World geometry neither gets an effect nor stops the shot.
 */
using UnityEngine;

public class GameEffectProjectileTrigger : MonoBehaviour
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
		myTransform.parent = null;

		this.gameObject.layer = (int) MyGameMgr.LAYER_PROJECTILE;

		// The shot aims at a point 30 units along the camera's view. If a player has a target, it
		// aims at that target's controller center, lifted by 20 percent of its height.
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
			// The impulse gives a velocity of speed divided by mass, and gravity takes over from
			// there. Such shots are not moved in Update.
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
                    // Each step covers speed units per second, e.g. 5 × 0.02 s = 0.1 units in a 50
                    // fps frame.
                    this.myTransform.position = this.myTransform.position + dir * speed * Time.deltaTime;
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
		else
		{
			// The actor is looked up on the hierarchy root, so a hit on any child collider of a
			// character still finds its GameActor. Any actor other than the owner is affected
			// here, with no layer or dead check.
			actor = other.transform.root.GetComponent<GameActor>();
		}

		if ( actor != null )
		{
			if ( actor == actorOwner ) return;

			this.gameEffect.onTriggerEffectActor( actor );
			createHitEffect( actor.myTransform, actor.myTransform.position + Vector3.up, 2f );
			// After one hit the shot stops counting as fired, so later trigger contacts are
			// ignored. It goes back to the pool after a 1-second delay.
			this.resetProjectile(1);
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
			GameObject obj = ObjectPoolMgr.instance.retrieveObject( this.prefabHitEffect.name );
			obj.transform.position = hitPos;
			// Parented to the hit transform so the burst moves with the actor it struck.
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
