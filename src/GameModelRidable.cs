/*
 * Drives a rideable vehicle's model: initGameModel binds the rider actor and sets up mounts,
 * animations, audio and weapons, and Update then picks animations and crossfades move and idle
 * sounds from the actor's movement each frame. Melee and vehicle weapons share one cooldown,
 * timeWeaponReady. meleeAttack runs a timed coroutine that sweeps a capsule from the main camera
 * and strikes up to three nearby targets, nearest first. fireWeapons releases every vehicle weapon
 * and spends energy, which Update refills. notifyDeactivated clears the actor, which makes Update
 * silence the audio and return early.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;



public class GameModelRidable : GameModel
{

    public bool useMelee;
	public ActorWeaponVehicleMelee meleeWeapon;
    /// <summary>
    /// Played in rotation by doMeleeAttack; must be non-null whenever meleeWeapon is set, since
    /// initGameModel loops over it.
    /// </summary>
    public string[] attackAnims;

	public ActorWeaponVehicle[] vehicleWeapons;
	/// <summary>
	/// Shared cooldown in seconds: each accepted melee swing or volley pushes timeWeaponReady this
	/// far past the current time.
	/// </summary>
	public float weaponShootInterval = 0.3f;
	/// <summary>
	/// Energy spent per volley; with 0, the energy check always passes and energy is never spent.
	/// </summary>
	public int weaponVehicleEnergyPerShot = 0;

	public GameObject[] specialEffects;

    public int armorBonus = 0;
    public string cameraBoneName = "Bip001 Spine2";
    public Vector3 cameraBoneOffset = new Vector3(0, 0.5f, 0);
    public string riderBoneName = "Bip001 Spine2";
    public Vector3 riderBoneOffset = new Vector3(0, 0.5f, 0);

    public float rideSpeed = 6f;

    public float gravity = -15;
    public Vector3 camOffset = new Vector3();



    public AudioClip clipLand;
    public AudioClip clipMove;
    public AudioClip clipIdle;
    public GameObject prefabFuelUp;

    protected AudioSource audioSrcMove;
    public AudioSource audioSrcIdle;

    public bool rideSoundOnlyWhenGrounded = false;

    /// <summary>
    /// Stays between 0 and 100: firing is refused unless energy covers the cost, and Update adds
    /// one point per second while below 100. Example: at 95, a volley costing 30 leaves 65, and
    /// refilling takes about 35 seconds.
    /// </summary>
    public int currentVehicleEnergy = 100;
    public float currentVehicleFuel = 100f;

    //For hovercars:
    public bool isPhysicsIdle { get; set; }
    public GameObject prefabPhysicsControl;
    public GameObject objPhysicsControl;
    public float physicsGroundingFactor;

    protected float timeWeaponReady = 0;
    protected Transform t;
    protected int nextAttackAnim = 0;
    /// <summary>
    /// Candidate hits sorted ascending by key, with keys built by GameActor.uniqueHitKey from each
    /// hit's distance, so iteration visits closer hits first.
    /// </summary>
    protected SortedList<float, GameObject> hitList = new SortedList<float,GameObject>();
    /// <summary>
    /// Actors already struck in the current swing, so one actor with several colliders is hit at
    /// most once.
    /// </summary>
    protected List<GameActor> listActorsHit = new List<GameActor>();
    private RaycastHit[] hitInfoArray;
    private float h;
    private int layerHit;
    /// <summary>
    /// Time the last energy point was added; Update compares against it to space regeneration one
    /// second apart.
    /// </summary>
    private float timeLastRegen = 0;

    public override void initGameModel(GameActor actor)
    {
        // Stops any melee or ground-drop coroutine still running from an earlier binding before
        // rebinding.
        StopAllCoroutines();

        this.actor = actor;
        base.init();

        // In VR the model is placed at a fixed local offset with no rotation instead of being
        // configured by MountInfo.
        if (MyGameMgr.isVR)
        {
            transform.localPosition = new Vector3(0, 0.5f, 0);
            transform.localRotation = Quaternion.identity;
        }
        else
        {
            MountInfo.configureIfExists(gameObject);
        }

        findMountPoints();

		// Camera and rider bones become mounts only if found; both default to the same spine bone.
		addMountIfFound(cameraBoneName);
		addMountIfFound(riderBoneName);

        GameUtil.setLayerRecursively(gameObject, MyGameMgr.LAYER_WORLD_OBJECT);

        setKinematic(true);

        configureAnim("fly", 0, WrapMode.Loop);
		configureAnim("hover", 0, WrapMode.Loop);
		configureAnim(ANIM_RUN, 0, WrapMode.Loop);
        configureAnim(ANIM_WALK, 0, WrapMode.Loop);
        configureAnim("walkback", 0, WrapMode.Loop);
        configureAnim(ANIM_IDLE, 0, WrapMode.Loop);
        configureAnim(ANIM_FLY, 0, WrapMode.Loop);
        configureAnim(ANIM_JUMP, 1, WrapMode.Once);
        configureAnim(ANIM_FALL, 0, WrapMode.Loop);
        configureAnim(ANIM_LAND, 1, WrapMode.Once);

        if (this.GetComponent<AudioSource>() == null)
        {
            audioSrcMove = this.gameObject.AddComponent<AudioSource>();
        }


        // Whether added above or already present, the first AudioSource on this object carries the
        // move sound; it starts at volume 0 and Update fades it in and out.
        audioSrcMove = this.GetComponent<AudioSource>();
        audioSrcMove.clip = clipMove;
        audioSrcMove.volume = 0;
        audioSrcMove.Play();

        if (audioSrcIdle != null)
        {
            audioSrcIdle.clip = clipIdle;
            audioSrcIdle.volume = 0;
            audioSrcIdle.Play();
        }

		// Attack animations are configured only when a melee weapon exists; meleeAttack likewise
		// returns early without one.
		if (meleeWeapon != null) 
		{
			meleeWeapon.configure (this.actor);
			for (int i = 0; i < attackAnims.Length; i++) {
				configureAnim (attackAnims [i], 5, WrapMode.Once);
			}
		}

		for (int i = 0; i < vehicleWeapons.Length; i++) 
		{
			vehicleWeapons [i].configure (actor);
		}
    }

    public void notifyDeactivated()
    {
        // With actor null, Update stops both sounds and skips animation choice, and doMeleeAttack
        // skips its actor steps.
        actor = null;
		// Idle is reconfigured to play once rather than loop, then queued, so the vehicle settles
		// into it without a rider.
		if (GetComponent<Animation>() != null) 
		{
			configureAnim (ANIM_IDLE, 0, WrapMode.Once);
			queueAnimation (ANIM_IDLE);
		}
    }

    public override void onLanded()
    {
        queueAnimation(ANIM_LAND);
        if (clipLand != null)
        {
            // The landing sound goes through SoundPoolMgr on the actor's object, so this needs the
            // actor to be set.
            SoundPoolMgr.instance.playClip(actor.gameObject, clipLand);
        }
    }

    public void meleeAttack()
    {

		if (meleeWeapon == null) 
		{
			return;	
		}

        // Requests inside the cooldown are dropped, not queued. Example: a swing at 10.0 with
        // interval 0.3 sets readiness to 10.3, so a request at 10.2 does nothing.
        if (Time.time > timeWeaponReady)
        {
            timeWeaponReady = Time.time + weaponShootInterval;
            StartCoroutine(doMeleeAttack());
            
        }
    }

    IEnumerator doMeleeAttack()
    {
        // Cycles through attackAnims in order and wraps; with three animations the order is 0, 1,
        // 2, 0.
        queueAnimation(attackAnims[nextAttackAnim]);

        nextAttackAnim++;
        if (nextAttackAnim >= attackAnims.Length)
        {
            nextAttackAnim = 0;

            
        }

        if (actor != null)
        {
            // The rider is held in place for the swing: move speed scale 0 now, back to 1 after 1
            // second in total.
            actor.setMoveSpeedScale(0);
        }


        // Hits are resolved 0.6 seconds in, not at the start; both hit lists are cleared right
        // before, so each swing starts fresh.
        yield return new WaitForSeconds(0.6f);

        hitList.Clear();
        listActorsHit.Clear();
        if (actor != null)
        {
            checkHits(meleeWeapon, 3);


        }

        yield return new WaitForSeconds(0.4f);
        if (actor != null)
        {
            actor.setMoveSpeedScale(1f);
        }

    }

    public void checkHits(ActorWeapon weapon, int maxNumberOfTargets)
    {
        int hitsSoFar = 0;
        int hitsOnObjects = 0;
        GameActor hitActor = null;
        // Mask is the actor's weapon effect layers plus world objects, so props can be struck as
        // well as actors.
        int layerMask = actor.getWeaponEffectLayerList().layerMask;
        layerMask |= (1 << MyGameMgr.LAYER_WORLD_OBJECT);

        // get direction forward, just like a native weapon
        Vector3 dirForeward = CameraMgr.instance.camMain.transform.forward;
        Vector3 pos = CameraMgr.instance.camMain.transform.position;

        // The capsule runs from the camera position to one unit below it, radius 0.6, swept 50
        // units along the camera's forward; results are then trimmed to 7 units measured from the
        // model, not the camera.
        hitInfoArray = Physics.CapsuleCastAll(pos, pos - Vector3.up, 0.6f, dirForeward, 50, layerMask);  

        float maxDistance = 7;
        

        Debug.DrawRay(pos, dirForeward * maxDistance, Color.white, 3);

        for (int i = 0; i < hitInfoArray.Length; i++)
        {

            // Distance is from the model to the nearest point on the collider's bounds. Example: a
            // collider within 5 units is kept; one at 9 is logged and dropped.
            float dist = Vector3.Distance(myTransform.position, hitInfoArray[i].collider.ClosestPointOnBounds(myTransform.position));
            if (dist <= maxDistance)
            {
                hitList[GameActor.uniqueHitKey(hitList, dist)] = hitInfoArray[i].collider.gameObject;
            }
            else
            {
                print("target too far away: " + hitInfoArray[i].collider.gameObject.name + " range:  " + maxDistance + " distance : " + dist);
            }
        }

        // Once maxNumberOfTargets hits are counted the remaining candidates are skipped; actor
        // hits and object hits both count toward the cap.
        foreach (GameObject go in hitList.Values)
        {
            if (hitsSoFar < maxNumberOfTargets)
            {
                // Objects on the actor's weapon effect layers are treated as possible actors;
                // anything else here, such as a world object, takes the object branch.
                if (actor.getWeaponEffectLayerList().containsLayer(go.layer))
                {

                    // The GameActor is looked up on the hit object's root, so colliders on child
                    // bones resolve to their actor.
                    hitActor = go.transform.root.gameObject.GetComponent<GameActor>();
                    if (hitActor != null)
                    {
                        if (!listActorsHit.Contains(hitActor))
                        {
                            // The hit counts only if the actor accepts it through verifyHit; a
                            // refused hit does not use up a target slot.
                            if (hitActor.verifyHit(weapon))
                            {

                                Vector3 hitPos = go.GetComponent<Collider>().ClosestPointOnBounds(pos); 

                                
                                meleeWeapon.onHit(hitActor, hitPos, go.GetComponent<Collider>(), 0);

                                listActorsHit.Add(hitActor);
                                hitsSoFar++;
                            }
                            else
                            {
                                
                            }
                        }
                        else
                        {
                            //Same actor already hit
                        }
                    }
                    else
                    {
                        //Someone else's thing.
                    }
                }
                else
                {
                    hitsSoFar++;
                    hitsOnObjects++;

                    print("hit object: " + go.name);

                    // Object hit position starts at the weapon and moves to the nearest point on
                    // the collider's bounds when one exists.
                    Vector3 hitPos = weapon.transform.position;
                    if (go.GetComponent<Collider>() != null)
                    {
                        hitPos = go.GetComponent<Collider>().ClosestPointOnBounds(hitPos);
                    }

                    meleeWeapon.onHit(null, hitPos, go.GetComponent<Collider>(), 0);

                    if (go.GetComponent<Rigidbody>() != null)
                    {
                        // The rigidbody is pushed along the line from the model to the hit point,
                        // scaled by the weapon's knockbackPower, as an impulse.
                        go.GetComponent<Rigidbody>().AddForceAtPosition((hitPos - myTransform.position).normalized * weapon.knockbackPower, 
                            hitPos, ForceMode.Impulse);
                    }

                    WorldTarget wt = go.GetComponent<WorldTarget>();
                    if (wt != null)
                    {
                        wt.onHit(hitPos, weapon.getItemDefWeapon().damageType);
                    }
                }
            }
        }


    }

	public void fireWeapons()
	{
		// Same cooldown as melee, so firing and swinging block each other for weaponShootInterval.
		if (Time.time > timeWeaponReady)
		{
			// All weapons fire together only when energy covers one volley; otherwise a message is
			// shown and the cooldown is not reset, so the message can repeat on every call.
			if (currentVehicleEnergy >= weaponVehicleEnergyPerShot) 
			{
				for (int i = 0; i < vehicleWeapons.Length; i++) {
					vehicleWeapons [i].onRelease ();
				}
				timeWeaponReady = Time.time + weaponShootInterval;

				if (weaponVehicleEnergyPerShot > 0) {
					currentVehicleEnergy -= weaponVehicleEnergyPerShot;
					if (currentVehicleEnergy < 0) {
						currentVehicleEnergy = 0;
					}
				}
				
			} 
			else 
			{
				MyGameMgr.getInstance().showMessage("Your weapon needs charging.");
			}
		}
	}

    public void dropVehicleToGround(Vector3 baseLocal)
    {
        StartCoroutine(doDropVehicleToGround(baseLocal));
    }


    /// <summary>
    /// Sets the control rigidbody's mass to 1, then each frame eases the model toward the control
    /// object plus baseLocal. The loop ends once the body moves slower than 1 unit per second or
    /// after 4.5 seconds, whichever comes first, and the body is put to sleep; that last frame
    /// still applies one more Lerp.
    /// </summary>
    IEnumerator doDropVehicleToGround(Vector3 baseLocal)
    {
        bool done = false;
        float timeElapsed = 0;
        
        // Without a physics control object the coroutine ends at once and the model does not move.
        if (objPhysicsControl != null)
        {
            objPhysicsControl.GetComponent<Rigidbody>().mass = 1;
            while (!done)
            {
                timeElapsed += Time.deltaTime;
                if (timeElapsed > 4.5f || objPhysicsControl.GetComponent<Rigidbody>().velocity.magnitude < 1)
                {
                    
                    objPhysicsControl.GetComponent<Rigidbody>().Sleep();
                    done = true;
                    print("physics control is sleeping");

                    
                }

                // Lerp factor Time.deltaTime * 20 closes about a third of the remaining gap per
                // frame at 60 fps.
                transform.position = Vector3.Lerp(transform.position, 
                    objPhysicsControl.transform.position + baseLocal, Time.deltaTime * 20);

                yield return null;            
            }
        }
    }


    public void onSpecial()
    {
        // Plays the jump animation and turns on particles, lights and any AudioSource on each
        // special effect; onEndSpecial turns off the same three for every entry.
        queueAnimation("jump");

        for (int i = 0; i < specialEffects.Length; i++)
        {
            GameUtil.enableAllParticleEffects(specialEffects[i]);
            GameUtil.enableAllLights(specialEffects[i]);

            if (specialEffects[i].GetComponent<AudioSource>() != null)
            {
                specialEffects[i].GetComponent<AudioSource>().Play();
            }
        }
    }


    public void onEndSpecial()
    {
        for (int i = 0; i < specialEffects.Length; i++)
        {
            GameUtil.disableAllParticleEffects(specialEffects[i]);
            GameUtil.disableAllLights(specialEffects[i]);
            if (specialEffects[i].GetComponent<AudioSource>() != null)
            {
                specialEffects[i].GetComponent<AudioSource>().Stop();
            }
        }
    }

    void Update()
    {
        // Energy regenerates before the actor check, so it refills even with no rider: one point
        // per second, stopping at 100.
        if (currentVehicleEnergy < 100 && Time.time - timeLastRegen > 1)
        {
            timeLastRegen = Time.time;
            currentVehicleEnergy++;
        }

        if (actor == null)
        {
            if (audioSrcMove != null && audioSrcMove.isPlaying)
            {
                audioSrcMove.Stop();
            }

            if (audioSrcIdle != null && audioSrcIdle.isPlaying)
            {
                audioSrcIdle.Stop();
            }

            return;
        }

        // Flying takes precedence over riding; any of the listed move states plays fly, anything
        // else plays idle.
        if (actor.isFlying)
        {
            if (actor.moveStateBase == Actor.MoveState.MOVE_FORWARD
                || actor.moveStateBase == Actor.MoveState.MOVE_BACK
                || actor.moveStateBase == Actor.MoveState.MOVE_FORWARD
                || actor.moveStateBase == Actor.MoveState.STRAFE_LEFT
                || actor.moveStateBase == Actor.MoveState.STRAFE_RIGHT)
            {

                queueAnimation("fly");
            }
            else
            {
                queueAnimation(ANIM_IDLE);
            }
        }
        else if (actor.isRiding)
        {
            // Branches are tried in order: rising, falling more than 0.3 seconds after last
            // grounded, forward, back, turning, then idle. Only the idle branch sets isPhysicsIdle
            // true; the falling branch leaves it unchanged.
            if (actor.moveY >  0.1f)
            {
                queueAnimation("hover");
                isPhysicsIdle = false;
            }
			else if (actor.moveY < 0f && Time.time - actor.timeLastGrounded > 0.3f)
			{
				queueAnimation("hover", fallAnimBlendTime);
			}
            else if (actor.moveStateBase == Actor.MoveState.MOVE_FORWARD)
            {
                isPhysicsIdle = false;
                queueAnimation(ANIM_RUN);
            }
            else if (actor.moveStateBase == Actor.MoveState.MOVE_BACK)
            {
                queueAnimation("walkback");
                isPhysicsIdle = false;
            }
            else if (actor.isTurning)
            {
                queueAnimation(ANIM_WALK);
                isPhysicsIdle = false;
            }
            else
            {
                isPhysicsIdle = true;
                queueAnimation(ANIM_IDLE);
            }
            

            if (actor.getMoveY() > 0.1f)
            {   
            }
            else if (actor.getMoveY() < -0.2f && Time.time - actor.timeLastGrounded > 0.3f)
            {
                queueAnimation("hover", 0.5f);
            }
            
            // if they're off the ground, fade out the audio source
            // this could probably be smarter.  we just need it to play if
            // the vehicle is rolling. Right now it cuts out too soon.
            if (Time.time - actor.timeLastGrounded < 0.3f || !rideSoundOnlyWhenGrounded)
            {
                if (!isPhysicsIdle)
                {
                    // make move sound louder
                    audioSrcMove.volume = Mathf.Lerp(audioSrcMove.volume, 1, Time.deltaTime * 2);

                    if (audioSrcIdle != null)
                    {
                        // and idle sound quieter
                        audioSrcIdle.volume = Mathf.Lerp(audioSrcIdle.volume, 0, Time.deltaTime * 2);
                    }
                }
                else
                {
                    audioSrcMove.volume = Mathf.Lerp(audioSrcMove.volume, 0, Time.deltaTime * 2);

                    if (audioSrcIdle != null)
                    {
                        audioSrcIdle.volume = Mathf.Lerp(audioSrcIdle.volume, 1, Time.deltaTime * 2);
                    }
                }
            }
            else
            {
                // do easeOut if we're stopping
                audioSrcMove.volume = Mathf.Lerp(audioSrcMove.volume, 0, Time.deltaTime * 2);
            }
        }


        
    }


}
