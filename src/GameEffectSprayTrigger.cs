/*
 * Keeps a spray cone on its owner, re-aims it every frame, and passes trigger contacts to the
 * owner's GameEffect as apply and remove calls. configure stores the owner and the effect.
 * onActivate then snaps the spray onto its mount and starts aiming, and Update keeps steering it
 * from then on. Entering a collider applies the effect, and staying applies it again every physics
 * step only when isContinuous is set. Leaving calls the matching remove method so lingering
 * effects can end.
 */
using UnityEngine;

public class GameEffectSprayTrigger : MonoBehaviour
{
	public GameObject prefabHitEffect;
    public bool isContinuous;
    public bool affectWorldPhysics;

	protected GameObject objRoot;
	protected GameActor actorOwner;
	protected GameEffect gameEffect;
	protected Vector3 dir;
	protected bool isFired;
    protected float timeFire;
	protected Transform myTransform;
    protected Vector3 targetPos;

	void Awake ()
	{
		myTransform = this.transform;
	}

	public void configure( GameActor owner, GameEffect gameEffect )
	{
		this.actorOwner = owner;
		this.gameEffect = gameEffect;
		
		ObjectPoolMgr.instance.ensurePool( this.prefabHitEffect );
	}

	public void onActivate()
	{
		// The layer is set on every child too, so each collider in the cone counts as a
		// projectile.
		GameUtil.setLayerRecursively( this.gameObject, MyGameMgr.LAYER_PROJECTILE );

		// The spray stays parented. Zeroing the local pose puts it exactly on its mount.
		myTransform.localPosition = Vector3.zero;
		myTransform.localRotation = Quaternion.identity;

        this.updateSprayDir();

		myTransform.rotation = Quaternion.LookRotation( dir );
        
		timeFire = Time.time;
		isFired = true;

        if ( GetComponent<AudioSource>() != null )
        {
			GetComponent<AudioSource>().Play();
        }
    }

	void Update()
	{
        if (isFired)
        {
			this.updateSprayDir();

			myTransform.rotation = Quaternion.LookRotation( dir );
        }
	}

	void updateSprayDir()
	{
        // A non-player sprays toward this point one unit ahead of its position.
        this.targetPos = this.actorOwner.myTransform.position + this.actorOwner.myTransform.forward; // default to same direction as owner, and set near the foot
		if ( this.actorOwner.isPlayer() )
		{
			// A player sprays toward a point 30 units along the camera's view, or at its target's
			// controller center raised by a fifth of the controller's height.
			this.targetPos = CameraMgr.instance.camMain.transform.position + CameraMgr.instance.camMain.transform.forward * 30f;
			if ( this.actorOwner.asPlayer().actorTarget != null )
			{
				this.targetPos = this.actorOwner.asPlayer().actorTarget.myTransform.position + this.actorOwner.asPlayer().actorTarget.getCharacterController().center;
				this.targetPos.y += this.actorOwner.asPlayer().actorTarget.getCharacterController().bounds.size.y * 0.2f; // hit at center of mass
			}
		}

		// The direction is measured from the spray itself rather than the owner, so the cone
		// points from its mount straight at the chosen point.
		dir = targetPos - myTransform.position;
		dir = dir.normalized;
	}
    
    void OnTriggerEnter( Collider other )
    {
        this.handleTrigger( other, false );
    }

    void OnTriggerStay( Collider other )
    {
        // With isContinuous off, each contact applies the effect only once, on entry. With it on,
        // the effect is repeated every physics step while the collider stays inside.
        if ( this.isContinuous )
        {
            this.handleTrigger( other, true );
        }
    }

    void OnTriggerExit( Collider other )
    {
        this.handleTriggerExit( other );
    }

    protected void handleTrigger( Collider other, bool isStay )
    {
        if ( !this.isFired )
        {
            return;
        }

        if ( this.actorOwner == null ) return;
        if ( other.gameObject == this.actorOwner.gameObject ) return;

        GameActor actor = null;

        print("projectile " + this.gameObject.name + " hit: " + other.gameObject.name + " root object: " + ObjectPoolMgr.findRootObject(other.gameObject).name);

        // World-physics objects are affected only when affectWorldPhysics is set. Every other
        // layer is treated as a possible actor.
        if ( other.gameObject.layer == MyGameMgr.LAYER_WORLD ||
             other.gameObject.layer == MyGameMgr.LAYER_WORLD_OBJECT || 
             (this.affectWorldPhysics && other.gameObject.layer == MyGameMgr.LAYER_WORLD_PHYSICS ) )
        {
			// trigger effect in object also
			this.gameEffect.onTriggerEffect( other.gameObject );
        }
        else
        {
            // The actor is looked up on the hierarchy root, so any child collider of a character
            // resolves to its GameActor.
            actor = other.transform.root.GetComponent<GameActor>();
        }

        if (actor != null)
        {
			if ( actor == actorOwner )
			{
				return;
			}

            if (this.actorOwner.getWeaponEffectLayerList().containsLayer(actor.gameObject.layer))
            {
				this.gameEffect.onTriggerEffectActor( actor );
            }
        }
        else
        {
            print("could not find actor to hit on object: " + other.gameObject.name );
        }
    }

	protected void handleTriggerExit( Collider other )
	{
		// Exit mirrors entry with remove calls. It does not require isFired, and on the world side
		// it handles only the world and world-object layers.
		if ( this.actorOwner == null ) return;
		if ( other.gameObject == this.actorOwner.gameObject ) return;
		
		GameActor actor = null;

		if ( other.gameObject.layer == MyGameMgr.LAYER_WORLD ||
		    other.gameObject.layer == MyGameMgr.LAYER_WORLD_OBJECT )
		{
			this.gameEffect.onTriggerEffectRemove( other.gameObject );
		}
		else if ( other.gameObject.layer == MyGameMgr.LAYER_NPC_MODEL )
		{
			actor = other.transform.root.GetComponent<GameActor>();
		}
		else
		{
			actor = other.GetComponent<GameActor>();
		}
		
		if ( actor != null )
		{
			if ( actor == actorOwner ) return;

			if ( this.actorOwner.getWeaponEffectLayerList().containsLayer( actor.gameObject.layer ) )
			{
				this.gameEffect.onTriggerEffectActorRemove( actor );
			}
		}
	}
	
	public void createHitEffect( Transform tHit, Vector3 hitPos, float duration )
	{
		if ( this.prefabHitEffect != null )
		{
			GameObject obj = ObjectPoolMgr.instance.retrieveObject( this.prefabHitEffect.name );
			obj.transform.position = hitPos;
			obj.transform.parent = tHit;

			if ( obj.GetComponent<AudioSource>() != null )
			{
				obj.GetComponent<AudioSource>().Play();
			}

			ObjectPoolMgr.instance.returnObjectSaveParent( obj, duration, duration * 0.5f );
		}
	}
}
