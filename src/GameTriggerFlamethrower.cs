/*
 * Launches a pooled flame projectile and tracks it until it hits something or runs out of time.
 * onFire binds the owner once, picks an aim point, applies recoil and gives the unparented
 * rigidbody one impulse. The aim point comes from the camera ray for the player, or from the
 * preferred target or a forward point for other actors. Each Update sweeps a ray, then a sphere,
 * along the path travelled since the last frame and hands the first hit to processHit. processHit
 * applies effects or damage and returns the object through resetProjectile. isFired, timeFire and
 * lastPos carry state from onFire into Update, so Update does nothing until onFire has run.
 */
using UnityEngine;

public class GameTriggerFlamethrower : GameTriggerProjectile
{
	public override void onFire(ActorWeapon weapon,bool enableGravity, GameObject objRoot)
    {
        this.objRoot = objRoot;

        myTransform = objRoot.transform;



        // need to unparent the projectile from its parent that was holding it
        myTransform.parent = null;




        // configure runs only while actorOwner is null, and resetProjectile never clears it, so a
        // reused projectile keeps the owner, weapon field and layer mask from its first firing.
        if (actorOwner == null)
        {
            configure(weapon);
        }

        // change layer to allow projectile to hit correct objects
        gameObject.layer = MyGameMgr.LAYER_PROJECTILE;

        lastPos = myTransform.position;


        // The default aim is 30 units ahead of the look camera; the branches below replace it
        // according to who fires and whether the weapon can aim.
        Vector3 aimPosition = CameraMgr.instance.cameraMode.getLookCamera().transform.position + CameraMgr.instance.cameraMode.getLookCamera().transform.forward * 30;

		if(!weapon.canAim())
	        aimPosition = weapon.transform.position + weapon.transform.forward * 30;


        // Other actors aim 30 units ahead of themselves, raised one unit. With a preferred target
        // in view the aim moves onto the target's default collider. With any preferred target, in
        // view or not, it is jittered by a random point inside a sphere of radius accuracyFactor.
        // With no preferred target the forward point is used unjittered.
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

            // The player's ray starts 5 units in front of the look camera and reaches 100 units
            // against layerMaskTarget; on a miss the default aim point stays.
            if (Physics.Raycast(CameraMgr.instance.cameraMode.getLookCamera().transform.position + (CameraMgr.instance.cameraMode.getLookCamera().transform.forward * 5), CameraMgr.instance.cameraMode.getLookCamera().transform.forward, out hitInfo, 100, MyGameMgr.layerMaskTarget))
            {
                aimPosition = hitInfo.point;
            }
        }


        // apply accuracy factor and random offset to spread bullet randomly
        if (weapon.actor.isPlayer())
        {
            // For the player, recoil shifts the swipe-look angles by up to plus or minus the
            // recoil held before this shot, while this shot's aim point stays unchanged.
            GameActorPlayer.instance.getSwipeLook().angleY += Random.Range(-weapon.currentRecoil, weapon.currentRecoil);
            // Recoil then grows by recoilForce and is clamped to 0..2: 1.8 plus a recoilForce of
            // 0.5 gives 2.3, which is stored as 2.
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

        // Normalizing makes the launch impulse depend on speed alone, not on how far away the aim
        // point is.
        dir = dir.normalized;

		if(aimHeightOffset > 0f)
		{
			dir.y = aimHeightOffset;
		}

		
        myTransform.rotation = Quaternion.LookRotation(dir);

        // Kinematic is switched off first because Unity ignores forces on a kinematic body;
        // gravity follows the caller's flag.
        GetComponent<Rigidbody>().isKinematic = false;
        GetComponent<Rigidbody>().useGravity = enableGravity;
        GetComponent<Rigidbody>().AddForce(dir * speed, ForceMode.Impulse);


        if (actorOwner.isPlayer())
        {
            Debug.DrawRay(myTransform.position, dir * 50, Color.white, 3f);
        }
        // timeFire starts the clock that Update compares with duration, and isFired turns on the
        // per-frame sweep.
        timeFire = Time.time;

        isFired = true;

        // play the fire sound if it exists
        if (GetComponent<AudioSource>() != null)
            GetComponent<AudioSource>().Play();
    }



    void Update()
    {
        // While parented, for example after sticking to a moving rigidbody in processHit, the body
        // is held kinematic so it follows its parent instead of simulating.
        if(myTransform.parent != null)
        {
            if(!GetComponent<Rigidbody>().isKinematic)
                GetComponent<Rigidbody>().isKinematic = true;
        }

        if (isFired)
        {
            // A flame that outlives duration goes back to the pool with a 0.5 second delay,
            // whereas impacts return at once.
            if (Time.time - timeFire > duration)
            {
                // been too long, return the projectile back to the pool
                resetProjectile(0.5f);
            }
            else
            {

                // diff runs from the previous collider center to the current one, so each frame
                // tests only the stretch just travelled and a fast shot cannot pass between frames
                // unchecked.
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

                    // This is reached only when the thin ray missed; the sphere of
                    // projectileRadius catches grazing hits along the same segment.
                    Debug.DrawRay(lastPos, diff, Color.white, 8);

                    Vector3 hitPos = hitInfo.point;
				
                    processHit(hitInfo.collider, hitPos);

                }

                // lastPos advances even after a hit, so the next frame does not test this segment
                // again.
                lastPos = GetComponent<Collider>().bounds.center;

            }
        }
    }

    protected override void processHit(Collider other, Vector3 hitPos)
    {

        // A projectile that was never configured has no owner or weapon to credit, so the hit is
        // ignored.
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

        // On world and world-object hits the code does four things. It shows an effect. It pushes
        // a non-kinematic body with 10% of the projectile velocity, so a velocity of (0, 0, 40)
        // gives an impulse of (0, 0, 4), and parents the projectile to that body. It notifies any
        // WorldTarget. It then plants the projectile and returns it.
        if (other.gameObject.layer == MyGameMgr.LAYER_WORLD || other.gameObject.layer == MyGameMgr.LAYER_WORLD_OBJECT)
        {


            // display particle fx for projectile hit on a wall
            if (weapon.getHitWorldPoolName() != null)
            {
                // For the player's shots the effect is placed 0.5 units back from the impact,
                // along the main camera's view direction.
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
                // WorldTarget is passed the damage type from the weapon's item definition, not a
                // damage amount.
                shootTarget.onHit(hitPos, weapon.getItemDefWeapon().damageType);
            }

            // shift the projectile so that it is planted properly onto the object without intersecting
            Vector3 objCenter = GetComponent<Collider>().bounds.center - myTransform.position;
            // objCenter is the offset of the collider center from the pivot; subtracting it puts
            // the collider center on hitPos. For example, a center 0.2 units ahead of the pivot
            // leaves the pivot 0.2 units short of the impact.
            myTransform.position = hitPos - objCenter;

            resetProjectile(0);
            return;
        }
        else if (other.gameObject.layer == MyGameMgr.LAYER_NPC_MODEL)
        {
            // For model and friendly layers the GameActor is read from the collider's transform
            // root; on any other layer it must sit on the hit collider itself.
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
                // A collider belonging to the owner's own actor leaves the projectile flying.
                return;
            }

            // Damage is handed to the weapon; the projectile then moves to the impact point and
            // goes back to the pool at once.
            weapon.onHit(hitActor, hitPos, other, 0f);
            myTransform.position = hitPos;
            resetProjectile(0);


        }
        else
        {
            print("could not find actor to hit!");
            resetProjectile(0);
        }
    }


    /// <summary>
    /// Stops the sweep, freezes a moving body and gives the object back to the pool, passing
    /// returnDelay and half of it.
    /// </summary>
    public override void resetProjectile(float returnDelay)
    {
        isFired = false;

        // A body already kinematic, such as one Update froze while parented, keeps its state
        // untouched.
        if (!GetComponent<Rigidbody>().isKinematic)
        {
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            GetComponent<Rigidbody>().useGravity = false;
            GetComponent<Rigidbody>().isKinematic = true;
        }

        ObjectPoolMgr.instance.returnObjectSaveParent(gameObject, returnDelay, returnDelay * 0.5f);
    }

}
