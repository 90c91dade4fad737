/*
 * Moves a pooled projectile from launch to impact, checking for hits by sweeping the path it
 * covered each frame. configure binds a weapon and its owner and builds a mask of the layers that
 * owner may hit. onFire calls it once, chooses an aim point, applies recoil and launches. Update
 * ends the flight after duration; otherwise it sweeps from lastPos and passes any hit to
 * processHit. processHit and resetProjectile are virtual so derived projectiles can change hit
 * handling and pooling. Every ending path goes through resetProjectile, which stops the sweep and
 * returns the object to the pool.
 */
using UnityEngine;

public class GameTriggerProjectile : MonoBehaviour
{

    protected GameObject objRoot;
    protected ActorWeapon weapon;
    protected GameActor actorOwner;

    /// <summary>
    /// This is the impulse given per unit of launch direction; by the usual impulse rule, a body of
    /// mass 1 leaves at this speed.
    /// </summary>
    public float speed;
    /// <summary>
    /// When positive, this value replaces the y component of the unit launch direction, tilting the
    /// shot.
    /// </summary>
    public float aimHeightOffset;
    /// <summary>
    /// Seconds after firing before Update returns a projectile that hit nothing.
    /// </summary>
    public float duration = 2f;
	/// <summary>
	/// Radius of the sphere cast that Update tries when the thin ray misses.
	/// </summary>
	public float projectileRadius = 0.1f;

    protected Vector3 dir;
    protected bool isFired;
    /// <summary>
    /// Time.time at launch, compared with duration each frame.
    /// </summary>
    protected float timeFire;

    protected Transform myTransform;

    /// <summary>
    /// Shared by the aim raycast in onFire and the sweeps in Update; each cast overwrites it.
    /// </summary>
    protected RaycastHit hitInfo;


	// layer mask to check when firing a projectile
	// bits: world, other npcs, player
	protected int layerMask;

    // last position, used to do raycast on the collider to see if anything was hit
    protected Vector3 lastPos;

    // difference between center position and last position
    protected Vector3 diff;

    /// <summary>
    /// Caches the transform; onFire later replaces it with objRoot's transform.
    /// </summary>
    void Awake()
    {
        myTransform = transform;
    }

    /// <summary>
    /// Must run before any hit test: processHit relies on weapon and actorOwner, and the sweeps
    /// rely on layerMask.
    /// </summary>
    public void configure(ActorWeapon weapon)
    {
        this.weapon = weapon;
        actorOwner = weapon.actor;

        isFired = false;

        // begin with default layer
        layerMask = 1 << (MyGameMgr.LAYER_DEFAULT);

        // add bits for other layers
        layerMask |= 1 << (MyGameMgr.LAYER_WORLD & 31);
        // Masking with 31 keeps each shift within 0..31, the bit range of an int; world and
        // world-object layers are added for every owner.
        layerMask |= 1 << (MyGameMgr.LAYER_WORLD_OBJECT & 31);
		
        // Player and friendly owners add the NPC model layer. Enemy owners add the player, player
        // model and friendly layers. Any other owner layer keeps only the default and world bits.
        if (actorOwner.gameObject.layer == MyGameMgr.LAYER_PLAYER)
        {
            layerMask |= 1 << (MyGameMgr.LAYER_NPC_MODEL & 31);
        }
        else if (actorOwner.gameObject.layer == MyGameMgr.LAYER_FRIENDLY)
        {
            layerMask |= 1 << (MyGameMgr.LAYER_NPC_MODEL & 31);
        }
        else if (actorOwner.gameObject.layer == MyGameMgr.LAYER_ENEMY)
        {
            layerMask |= 1 << (MyGameMgr.LAYER_PLAYER & 31);
            layerMask |= 1 << (MyGameMgr.LAYER_PLAYER_MODEL & 31);
            layerMask |= 1 << (MyGameMgr.LAYER_FRIENDLY & 31);
        }
    }



    /// <summary>
    /// Must be called with a weapon whose actor is set. Order: unparent, configure if needed,
    /// switch to the projectile layer, record lastPos, choose and jitter the aim, add recoil,
    /// launch, then start the clock.
    /// </summary>
    public virtual void onFire(ActorWeapon weapon,bool enableGravity, GameObject objRoot)
    {
        this.objRoot = objRoot;

        myTransform = objRoot.transform;



        // need to unparent the projectile from its parent that was holding it
        myTransform.parent = null;




        if (actorOwner == null || this.weapon != weapon || actorOwner != weapon.actor)
        {
            configure(weapon);
        }

        // change layer to allow projectile to hit correct objects
        gameObject.layer = MyGameMgr.LAYER_PROJECTILE;

        // lastPos starts at the pivot, so the first sweep runs from the pivot to the collider
        // center after the first frame of travel.
        lastPos = myTransform.position;


        // A weapon that cannot aim uses the point 30 units along its own forward instead of along
        // the look camera.
        Vector3 aimPosition = CameraMgr.instance.cameraMode.getLookCamera().transform.position + CameraMgr.instance.cameraMode.getLookCamera().transform.forward * 30;

		if(!weapon.canAim())
	        aimPosition = weapon.transform.position + weapon.transform.forward * 30;


        // For actors other than the player, the random offset of radius accuracyFactor is added
        // only when a preferred target exists. That holds whether the aim is on the target or on
        // the raised forward point.
        if (!actorOwner.isPlayer())
        {
            aimPosition = actorOwner.myTransform.position + Vector3.up + actorOwner.myTransform.forward * 30;

            if (actorOwner.getPreferredTarget() != null)
            {
                if (actorOwner.isPositionInView(actorOwner.getPreferredTarget().getModel().getDefaultColliderTransform().position))
                {

                    aimPosition = actorOwner.getPreferredTarget().getModel().getDefaultColliderTransform().position;
                    aimPosition += Random.insideUnitSphere * actorOwner.accuracyFactor;
                }
                else
                {
                    // add a bit of random to the aim position
                    aimPosition += Random.insideUnitSphere * actorOwner.accuracyFactor;
                }
            }
           
        }
        else
        {
            // just use raycasting if the player is shooting

            Debug.DrawRay(CameraMgr.instance.cameraMode.getLookCamera().transform.position + (CameraMgr.instance.cameraMode.getLookCamera().transform.forward * 5), CameraMgr.instance.cameraMode.getLookCamera().transform.forward * 100,Color.green, 5);

            // A camera ray that hits something within 100 units on layerMaskTarget makes the shot
            // converge on the surface under the crosshair.
            if (Physics.Raycast(CameraMgr.instance.cameraMode.getLookCamera().transform.position + (CameraMgr.instance.cameraMode.getLookCamera().transform.forward * 5), CameraMgr.instance.cameraMode.getLookCamera().transform.forward, out hitInfo, 100, MyGameMgr.layerMaskTarget))
            {
                aimPosition = hitInfo.point;
            }
        }


        // apply accuracy factor and random offset to spread bullet randomly
        if (weapon.actor.isPlayer())
        {
            // Player spread is applied to the camera angles instead of the aim point. With
            // currentRecoil 0.4, each angle moves by a random amount in -0.4..0.4.
            GameActorPlayer.instance.getSwipeLook().angleY += Random.Range(-weapon.currentRecoil, weapon.currentRecoil);
            GameActorPlayer.instance.getSwipeLook().angleUp += Random.Range(-weapon.currentRecoil, weapon.currentRecoil);

        }
        else
        {
            // adjust the target position based on the current recoil
            aimPosition += Random.insideUnitSphere * weapon.currentRecoil;
        }

        // increase the recoil factor
        weapon.currentRecoil += weapon.recoilForce;
        // cap the max amount of recoil
        weapon.currentRecoil = Mathf.Clamp(weapon.currentRecoil, 0f, 2f);

        // use single directional flame effect
        dir = aimPosition - myTransform.position;

        // With aimHeightOffset 0.5, a unit direction (0.6, 0, 0.8) becomes (0.6, 0.5, 0.8). That
        // vector is about 1.118 long, so the impulse below is about 12% stronger than speed alone.
        dir = dir.normalized;

		if(aimHeightOffset > 0f)
		{
			dir.y = aimHeightOffset;
		}

		myTransform.rotation = Quaternion.LookRotation(dir);

        // Releasing kinematic mode is required before AddForce has any effect; with
        // ForceMode.Impulse the velocity changes at once, scaled by mass.
        GetComponent<Rigidbody>().isKinematic = false;
        GetComponent<Rigidbody>().useGravity = enableGravity;
        GetComponent<Rigidbody>().AddForce(dir * speed, ForceMode.Impulse);


        if (actorOwner.isPlayer())
        {
            Debug.DrawRay(myTransform.position, dir * 50, Color.white, 3f);
        }
        timeFire = Time.time;

        isFired = true;

        // play the fire sound if it exists
        if (GetComponent<AudioSource>() != null)
            GetComponent<AudioSource>().Play();
    }



    /// <summary>
    /// Each frame, while fired, the code either times the projectile out or tests the segment
    /// between the previous and current collider center. The ray is tried first and the sphere cast
    /// only on a ray miss, so one frame reports at most one hit.
    /// </summary>
    void Update()
    {
        // A parent set by processHit, or one held before firing, keeps the body kinematic so
        // physics does not pull it away from the parent.
        if(myTransform.parent != null)
        {
            if(!GetComponent<Rigidbody>().isKinematic)
                GetComponent<Rigidbody>().isKinematic = true;
        }

        if (isFired)
        {
            // An expired projectile goes back to the pool with no delay.
            if (Time.time - timeFire > duration)
            {
                // been too long, return the projectile back to the pool
                resetProjectile(0);
            }
            else
            {

                // bounds.center is used rather than the pivot, so the sweep follows the collider
                // that hits things.
                diff = (GetComponent<Collider>().bounds.center) - lastPos;
			
                // check if the ray hit anything
                if (Physics.Raycast(lastPos, diff.normalized, out hitInfo, diff.magnitude, layerMask))
                {
                    Debug.DrawRay(lastPos, diff, Color.white, 8);

                    Vector3 hitPos = hitInfo.point;

                    processHit(hitInfo.collider, hitPos);
                }
			
                // check if the ray hit using a sphere cast
                else if (Physics.SphereCast(lastPos, projectileRadius, diff.normalized, out hitInfo, diff.magnitude, layerMask))
                {

                    Debug.DrawRay(lastPos, diff, Color.white, 8);

                    Vector3 hitPos = hitInfo.point;
				
                    processHit(hitInfo.collider, hitPos);

                }

                // The next frame's segment begins where this one ended, so consecutive sweeps
                // cover the whole flight without gaps or overlap.
                lastPos = GetComponent<Collider>().bounds.center;

            }
        }
    }

	// override this at derived classes to specify custom behavior
    protected virtual void processHit(Collider other, Vector3 hitPos)
    {

        // Without a configured owner there is no weapon to report the hit to, so nothing happens.
        if (actorOwner == null)
        {
            return;
        }

        // avoid infinite recursion with projectiles hitting back at owner
        if (other.gameObject == actorOwner.gameObject)
        {
            return;
        }

        // compare against actor if applicable
        GameActor hitActor = null;

        // Only non-kinematic bodies are pushed and adopted as parent; kinematic or absent bodies
        // still get the effect, the WorldTarget call and the planted position.
        if (other.gameObject.layer == MyGameMgr.LAYER_WORLD || other.gameObject.layer == MyGameMgr.LAYER_WORLD_OBJECT)
        {


            // display particle fx for projectile hit on a wall
            if (weapon.getHitWorldPoolName() != null)
            {
                // The player's shots place the effect half a unit back toward the main camera
                // along its forward axis; other shooters place it exactly at the impact point.
                if(weapon.actor.isPlayer())
                    weapon.createHitEffect(weapon.getHitWorldPoolName(), hitPos + (-0.5f * CameraMgr.instance.camMain.transform.forward), 2);
                else
                    weapon.createHitEffect(weapon.getHitWorldPoolName(), hitPos, 2);
            }

            // check if the other collider has a RIGIDBODY and add explosive force at position if so
            if (other.gameObject.GetComponent<Rigidbody>() != null && !other.gameObject.GetComponent<Rigidbody>().isKinematic)
            {

                // reduce force to 10% of projectile velocity
                other.gameObject.GetComponent<Rigidbody>().AddForceAtPosition(GetComponent<Rigidbody>().velocity * 0.1f, hitPos, ForceMode.Impulse);

                // assign the parent to the colliding object
                transform.parent = other.gameObject.transform;
            }

            // check if object has WorldTarget component
            WorldTarget shootTarget = other.gameObject.GetComponent<WorldTarget>();

            // pass the hit onto the target
            if (shootTarget != null)
            {
                shootTarget.onHit(hitPos, weapon.getItemDefWeapon().damageType);
            }

            // shift the projectile so that it is planted properly onto the object without intersecting
            Vector3 objCenter = GetComponent<Collider>().bounds.center - myTransform.position;
            // Planting works from the collider center's offset at the moment of impact, so it also
            // holds for colliders placed off the pivot.
            myTransform.position = hitPos - objCenter;

            resetProjectile(0);
            return;
        }
        else if (other.gameObject.layer == MyGameMgr.LAYER_NPC_MODEL)
        {
            // A hit on any collider of the model is credited to the GameActor on the transform
            // root.
            hitActor = other.transform.root.gameObject.GetComponent<GameActor>();
        }
        else if (other.gameObject.layer == MyGameMgr.LAYER_PLAYER_MODEL)
        {
            hitActor = other.transform.root.gameObject.GetComponent<GameActor>();
        }
        else if (other.gameObject.layer == MyGameMgr.LAYER_FRIENDLY)
        {
            hitActor = other.transform.root.gameObject.GetComponent<GameActor>();
        }
        else
        {
            hitActor = other.GetComponent<GameActor>();
        }

        if (hitActor != null)
        {

            // avoid hitting actor that owns the projectile
            if (hitActor == actorOwner)
            {
                return;
            }

            // Damage, reactions and effects are left to the weapon; the fixed 0f is passed for
            // every hit.
            weapon.onHit(hitActor, hitPos, other, 0f);
            myTransform.position = hitPos;
            resetProjectile(0);


        }
        else
        {
            // A collider on a masked layer without a GameActor still ends the flight.
            print("could not find actor to hit!");
            resetProjectile(0);
        }
    }


    /// <summary>
    /// Calling this with isFired already false is harmless for the rigidbody; the object is still
    /// handed to the pool each time.
    /// </summary>
    public virtual void resetProjectile(float returnDelay)
    {
        isFired = false;

        if (!GetComponent<Rigidbody>().isKinematic)
        {
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            GetComponent<Rigidbody>().useGravity = false;
            GetComponent<Rigidbody>().isKinematic = true;
        }

        // The pool receives returnDelay and half of it, so a delay of 0 passes 0 for both.
        ObjectPoolMgr.instance.returnObjectSaveParent(gameObject, returnDelay, returnDelay * 0.5f);
    }

}
