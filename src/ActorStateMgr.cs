/*
 * Drives an NPC's behaviour as a state machine whose states are coroutines on this component.
 * initStateRoutines registers one ActorState per StateId and loads designer-supplied per-state
 * data; onGameInit runs it at InitLevel.THREE and then requests the first state. A state coroutine
 * asks to move on by calling readyState, which only records a request. On the next onUpdate,
 * processStates stops all coroutines, calls onLeave on the old state, and picks the new one: the
 * requested id, or getNextState when none was given, with DEAD forced for a dead actor. It then
 * calls onEnter and starts the coroutine whose name that state reports. Coroutines steer by
 * writing actorController.seekPos and m_actor.moveStateBase, and they share the timeout,
 * targetEnemy and targetOther fields.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MyGameDefs;

/// <summary>
/// Several members here are virtual with empty or default bodies (onHit, attackGameActor,
/// findEnemyInRange, isEnemyNearby returning false, getNextState returning defaultStateId), so with
/// this class alone guard, roam and patrol see no enemy.
/// </summary>
public class ActorStateMgr : GameBehaviour
{
    /// <summary>
    /// Returned by getNextState whenever a transition is requested without an explicit target; a
    /// NONE value is replaced by GUARD in initStateRoutines.
    /// </summary>
    public ActorState.StateId defaultStateId = ActorState.StateId.ROAM;
    /// <summary>
    /// Hostile actor that the combat states approach, face and attack; the direction helpers treat
    /// null as a reason to end the current state through forceTimeout.
    /// </summary>
    public GameActor targetEnemy;
    /// <summary>
    /// Non-hostile reference actor for approach, greet and lead; greet and lead overwrite it with
    /// the player.
    /// </summary>
    public GameActor targetOther;
    /// <summary>
    /// Scales Time.deltaTime into the Slerp fraction used by faceTarget and seekAngleY; at 10 and
    /// 60 frames per second, each frame covers about a sixth of the remaining turn.
    /// </summary>
    public float turnRateMultiplier = 10.0f;
    /// <summary>
    /// Radius of the disk around homePos from which roam picks destinations; at zero or below, roam
    /// skips moving and only waits.
    /// </summary>
    public float roamRange = 0f;
    /// <summary>
    /// Per-state data pushed into the matching ActorState by initBasicStateData; setStateData
    /// ignores entries whose id is not registered.
    /// </summary>
    public BasicStateData[] basicStateData;
    /// <summary>
    /// Applied after basicStateData, so when both name the same state, the custom entry is the last
    /// one handed to that state.
    /// </summary>
    public List<CustomStateData> listCustomStateData = new List<CustomStateData>();
    public LayerList effectLayerList = new LayerList();

    public static float DEFAULT_VARIANCE = 0.25f;

    protected GameActor m_actor;
    protected ActorController actorController;
    /// <summary>
    /// Read for collisionFlags in OnControllerColliderHit and for capsule size in
    /// checkForWorldObstacle and in dead's loot placement.
    /// </summary>
    protected CharacterController cc;

    /// <summary>
    /// Pending-transition flag set by readyState and cleared by processStates; while it is set, the
    /// no-argument readyState leaves the pending target alone.
    /// </summary>
    protected bool readyNextState;

    /// <summary>
    /// Target of the pending transition; NONE means the next state is chosen by getNextState.
    /// </summary>
    protected ActorState.StateId nextStateId;
    /// <summary>
    /// Starts as GUARD, and onGameInit requests this id, so GUARD is the first state entered.
    /// </summary>
    protected ActorState.StateId currentStateId = ActorState.StateId.GUARD;

    /// <summary>
    /// Holds one ActorState per id. processStates and OnControllerColliderHit read it with the
    /// indexer, so any id that becomes current must have been registered in initStateRoutines or
    /// the lookup throws KeyNotFoundException.
    /// </summary>
    protected Dictionary<ActorState.StateId, ActorState> dictStateRoutine = new Dictionary<ActorState.StateId, ActorState>();

    /// <summary>
    /// Source of weighted combat picks in selectCombatState; when null, that method falls back to
    /// LUNGE inside attack range.
    /// </summary>
    protected StateWeightInfoMgr combatStateWeightInfoMgr;

    /// <summary>
    /// Position captured at initialisation; roam measures its random destinations from here rather
    /// than from the current position.
    /// </summary>
    protected Vector3 homePos;
    /// <summary>
    /// Absolute Time.time deadline checked by isTimeout; every state coroutine shares it, so each
    /// loop that depends on it sets it first.
    /// </summary>
    protected float timeout;
    /// <summary>
    /// Scratch vector reused by getDirToTarget and getAngleUpToTarget; its contents do not survive
    /// from one call to the next.
    /// </summary>
    protected Vector3 vScratch;
    protected StateWeightInfo selectedStateWeightInfo;

    /// <summary>
    /// Capsule end points reused by checkForWorldObstacle.
    /// </summary>
    protected Vector3 p1, p2;
    /// <summary>
    /// Created lazily by isValidRoamPos and reused for every path query.
    /// </summary>
    protected NavMeshPath path;
    private Vector2 offsetCircle;
    protected RaycastHit hitInfo;

    /// <summary>
    /// Time of the last enemy check in roam and patrol; limits isEnemyNearby there to about once
    /// per second while walking.
    /// </summary>
    protected float timeLastEnemyCheck;

    /// <summary>
    /// Player-distance scratch value for journey's leash check.
    /// </summary>
    protected float scratchDist;



    /// <summary>
    /// Registers every built-in state and then applies designer data. Dictionary.Add throws on a
    /// duplicate key, so this runs once per instance. The string given to each state matches the
    /// coroutine method of the same name below; ROAM and PATROL share the ActorStateRoam type but
    /// differ by that name.
    /// </summary>
    protected virtual void initStateRoutines()
    {
        dictStateRoutine.Add(ActorState.StateId.GUARD, new ActorState("guard"));
        dictStateRoutine.Add(ActorState.StateId.ROAM, new ActorStateRoam("roam"));
        dictStateRoutine.Add(ActorState.StateId.PATROL, new ActorStateRoam("patrol"));
        dictStateRoutine.Add(ActorState.StateId.APPROACH, new ActorState("approach"));
        dictStateRoutine.Add(ActorState.StateId.WORK, new ActorStateWork("work"));
        dictStateRoutine.Add(ActorState.StateId.WAIT, new ActorState("wait"));
        dictStateRoutine.Add(ActorState.StateId.LEAD, new ActorState("lead"));
        dictStateRoutine.Add(ActorState.StateId.JOURNEY, new ActorState("journey"));
        dictStateRoutine.Add(ActorState.StateId.FOLLOW, new ActorState("follow"));
        dictStateRoutine.Add(ActorState.StateId.TAUNT, new ActorState("taunt"));

        dictStateRoutine.Add(ActorState.StateId.CLOSE_MELEE, new ActorState("closeMelee"));
        dictStateRoutine.Add(ActorState.StateId.LUNGE, new ActorState("lunge"));
        dictStateRoutine.Add(ActorState.StateId.FLURRY, new ActorState("flurry"));

        dictStateRoutine.Add(ActorState.StateId.READY_MELEE, new ActorState("readyMelee"));
        dictStateRoutine.Add(ActorState.StateId.READY_RANGED, new ActorState("readyRanged"));

        dictStateRoutine.Add(ActorState.StateId.DEFEND, new ActorState("defend"));
        dictStateRoutine.Add(ActorState.StateId.CIRCLE_LEFT, new ActorState("circleLeft"));
        dictStateRoutine.Add(ActorState.StateId.CIRCLE_RIGHT, new ActorState("circleRight"));
        dictStateRoutine.Add(ActorState.StateId.RETREAT, new ActorState("retreat"));
        dictStateRoutine.Add(ActorState.StateId.FLEE, new ActorState("flee"));



        dictStateRoutine.Add(ActorState.StateId.DEAD, new ActorState("dead"));
        dictStateRoutine.Add(ActorState.StateId.DEAD_REMOVE, new ActorState("deadRemove"));

        dictStateRoutine.Add(ActorState.StateId.GREET, new ActorState("greet"));
        dictStateRoutine.Add(ActorState.StateId.TALK, new ActorState("talk"));    

        dictStateRoutine.Add(ActorState.StateId.FREEZE, new ActorStateFreeze("freeze"));
        

        // Without this, getNextState would return NONE and processStates would enter no state at
        // all, leaving no coroutine running.
        if (defaultStateId == ActorState.StateId.NONE)
        {
            // to compensate if an initial state isn't provided
            defaultStateId = ActorState.StateId.GUARD;
        }

        // Runs after all registrations because setStateData skips ids that are not yet in the
        // dictionary.
        initBasicStateData();
    }

   # region Generalized State Methods
    // shared methods, etc.

    protected void OnEnable()
    {
        // need to call readyState since coroutines won't restart on re-enabling the go
        readyState();
    }

    /// <summary>
    /// Copies inspector data into the registered states: the simple data of each basicStateData
    /// entry first, then every custom entry.
    /// </summary>
    protected void initBasicStateData()
    {
        for (int i = 0; i < basicStateData.Length; ++i)
        {
            setStateData(basicStateData[i].id, basicStateData[i].dataSimple);
        }

        foreach (CustomStateData customData in listCustomStateData)
        {
            setStateData(customData.id, customData.data);
        }
    }

    /// <summary>
    /// Only InitLevel.THREE does work here. The states are registered before readyState is called.
    /// seekPos and homePos both start at the spawn position, so the controller's first target is
    /// where the actor already stands and roam later centres on that spot.
    /// </summary>
    public override void onGameInit(InitLevel level)
    {
        if (level == InitLevel.THREE)
        {
            initStateRoutines();
            actorController.seekPos = m_actor.myTransform.position;
            homePos = m_actor.myTransform.position;
            // Requests the initial currentStateId (GUARD); processStates enters it on the next
            // onUpdate.
            readyState(currentStateId);
        }
    }

    /// <summary>
    /// Ignores ids that were never registered instead of creating a state for them.
    /// </summary>
    public void setStateData(ActorState.StateId stateId, ActorStateData data)
    {
        if (dictStateRoutine.ContainsKey(stateId))
        {
            dictStateRoutine[stateId].setStateData(data);
        }
    }

    /// <summary>
    /// Null for an unregistered id; otherwise whatever data that state currently holds.
    /// </summary>
    public ActorStateData getStateData(ActorState.StateId stateId)
    {
        if (dictStateRoutine.ContainsKey(stateId)) 
        {
            return dictStateRoutine[stateId].getStateData();
        }
        return null;
    }

    //used in state's Initialize methods to access state-specific state data
    public ActorStateDataSimple getStateDataSimple(ActorState.StateId stateId, bool create)
    {
        // Missing data and data of any other subtype are both replaced by a new default
        // ActorStateDataSimple handed to the state, so the caller gets a usable object, but
        // previous non-simple data for that state is displaced.
        ActorStateData data = getStateData(stateId);
        if (data == null)
        {
            // found no data, create and assign
            data = new ActorStateDataSimple();
            setStateData(stateId, data);
            return (ActorStateDataSimple)data;
        }
        if (!(data is ActorStateDataSimple))
        {
            // unwrap data, and turn it into a simple data state because that's what you asked for!
            data = new ActorStateDataSimple();
            setStateData(stateId, data);
            return (ActorStateDataSimple)data;
        }
        return (ActorStateDataSimple)data;
    }

    
    #endregion



    # region base API
    public GameActor getActor()
    {
        return m_actor;
    }

    /// <summary>
    /// Plays the ATTACK event from the combat sound pool selected by the model's
    /// combatSourcePoolId, passing this GameObject; guard, roam and patrol call it when they detect
    /// an enemy.
    /// </summary>
    public void playAttackSound()
    {
        SoundPoolMgr.instance.getSoundPoolCombatSource(
            m_actor.getModel().combatSourcePoolId).playPoolClip(this.gameObject, SoundPoolCombatSource.EventId.ATTACK);
    }

    /// <summary>
    /// Only overwrites the id; unlike readyState, it runs no onLeave, onEnter or coroutine change.
    /// </summary>
    public void setCurrentStateId(ActorState.StateId stateId)
    {
        currentStateId = stateId;
    }

    public ActorState.StateId getCurrentStateId()
    {
        return currentStateId;
    }

    public ActorController getActorController()
    {
        return actorController;
    }

    /// <summary>
    /// Empty hook for subclasses; hits have no effect at this level.
    /// </summary>
    public virtual void onHit(GameActor actorSource, int damage)
    {
        
    }


    /// <summary>
    /// Empty hook for subclasses; attack requests have no effect at this level.
    /// </summary>
    public virtual void attackGameActor(GameActor actor)
    {
        
    }

    /// <summary>
    /// Example: maxAttackRange 3 and an enemy controller radius of 0.5 give 3 - 1 + 0.5 = 2.5; with
    /// no enemy the result is 3 - 0.5 = 2.5 as well. A larger enemy radius widens the range
    /// accordingly. The setter discards its value.
    /// </summary>
    protected float preferredAttackRange
    {
        get
        {
            if (targetEnemy != null)
            {
                return m_actor.maxAttackRange-1.0f + targetEnemy.getCharacterController().radius;
            }
            // else
            return m_actor.maxAttackRange-0.5f;
        }
        set {; }
    }
    
    /// <summary>
    /// Lets approach loops stop either when the controller reaches seekPos or as soon as the enemy
    /// is within preferredAttackRange, whichever comes first.
    /// </summary>
    protected bool isAtSeekPosOrAttackPos()
    {
        if (actorController.isAtSeekPos())
        {
            return true;
        }
        if (targetEnemy != null 
            && m_actor.isInRangePosition(targetEnemy.myTransform.position, preferredAttackRange))
        {
            return true;
        }
        return false;
    }

    protected bool isAtSeekPos()
    {
        if (actorController.isAtSeekPos())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Virtual variant that defers to the controller's height-aware arrival check.
    /// </summary>
    protected virtual bool isAtSeekPosWithHeight()
    {
        if (actorController.isAtSeekPosWithHeight())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// False whenever targetEnemy is null.
    /// </summary>
    protected bool isAttackPos()
    {
        if (targetEnemy != null
            && m_actor.isInRangePosition(targetEnemy.myTransform.position, preferredAttackRange))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Default finds nothing; subclasses supply the enemy search.
    /// </summary>
    protected virtual GameActor findEnemyInRange(float range)
    {
        return null;
    }

    /// <summary>
    /// Returns only the player or null: a dead actor sees no one, and a sneaking player is ignored
    /// even inside range.
    /// </summary>
    protected GameActor findActorInRange(float range)
    {
        // check if dead
        if (m_actor.isDead())
        {
            return null;
        }

        // check player in range
        if (m_actor.isInRangePosition(GameActorPlayer.instance.myTransform.position, range)
            && !GameActorPlayer.instance.isSneaking
            )
        {
            return GameActorPlayer.instance;
        }
        return null;
    }

    /// <summary>
    /// Unity calls this while the CharacterController moves. A side contact is passed to the
    /// current state's onMovementCollide, and it also clears the animation-driven move when the
    /// other object is on the player layer. Because of the else, a contact with both flags set is
    /// handled as a side contact, and a contact below the actor matters only when it is the player.
    /// </summary>
    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if ((cc.collisionFlags & CollisionFlags.Sides) != 0)
        {
            if (dictStateRoutine[currentStateId] != null)
            {
                dictStateRoutine[currentStateId].onMovementCollide(hit);
            }
            if (hit.gameObject.layer == MyGameMgr.LAYER_PLAYER)
            {
                m_actor.clearAnimMove();
            }
        }
        else if ((cc.collisionFlags & CollisionFlags.Below) != 0)
        {
            if (hit.gameObject.layer == MyGameMgr.LAYER_PLAYER)
            {
                if (dictStateRoutine[currentStateId] != null)
                {
                    dictStateRoutine[currentStateId].onMovementCollide(hit);
                }
                m_actor.clearAnimMove();
            }
        }
    }

    /// <summary>
    /// Requests a transition chosen by getNextState, but only if no transition is pending, so an
    /// explicit target from readyState(StateId) is not overwritten. OnEnable and the end of most
    /// state coroutines use this.
    /// </summary>
    public void readyState()
    {
        // either does nothing or transitions to a new state
        if (!readyNextState)
        {
            readyState(ActorState.StateId.NONE);
        }
    }

    /// <summary>
    /// Records the request only; the switch happens in processStates on the next onUpdate, so code
    /// after this call in a coroutine keeps running until then. A later call before that update
    /// replaces the target.
    /// </summary>
    public void readyState(ActorState.StateId targetStateId)
    {
        nextStateId = targetStateId;
        readyNextState = true;
    }

    public override void onUpdate()
    {
        processStates();
    }

    /// <summary>
    /// Performs at most one transition per call. StopAllCoroutines comes first so the old state's
    /// coroutine cannot run on and issue more requests. The flag is cleared before onLeave and
    /// onEnter run, so readyState calls made from them set it again; since nextStateId is reset to
    /// NONE at the end, that following transition is chosen by getNextState.
    /// </summary>
    public void processStates()
    {
        if (readyNextState)
        {
            StopAllCoroutines();

            readyNextState = false;
            if (currentStateId != ActorState.StateId.NONE)
            {
                dictStateRoutine[currentStateId].onLeave(this);
            }
            // With no explicit target, the overridable getNextState decides; the base version
            // returns defaultStateId.
            if (nextStateId == ActorState.StateId.NONE)
            {
                currentStateId = getNextState();
            }
            else
            {
                currentStateId = nextStateId;
            }

            // Death overrides any requested state except the two death states, so every transition
            // of a dead actor lands in DEAD or DEAD_REMOVE.
            if (m_actor.isDead() 
                && currentStateId != ActorState.StateId.DEAD
                && currentStateId != ActorState.StateId.DEAD_REMOVE)
            {
                currentStateId = ActorState.StateId.DEAD;
            }

            if (currentStateId != ActorState.StateId.NONE)
            {
                // timeLastEnter is later read by selectCombatState through verifyInterval to space
                // out repeats of a combat state.
                dictStateRoutine[currentStateId].timeLastEnter = Time.time;
                dictStateRoutine[currentStateId].onEnter(this);
                // StartCoroutine with a string starts the method of that name on this component,
                // which ties each state's routine name to one of the IEnumerator methods below;
                // StopAllCoroutines ends coroutines started this way.
                StartCoroutine(dictStateRoutine[currentStateId].getRoutineName());
            }

            nextStateId = ActorState.StateId.NONE;
        }
    }

    public virtual ActorState.StateId getNextState()
    {
        return defaultStateId;
    }

    /// <summary>
    /// Unit vector from the target toward this actor, scaled by len and including any height
    /// difference. With a null target, it forces the current timeout so a loop waiting on isTimeout
    /// ends at its next check, and it returns len units behind the actor.
    /// </summary>
    protected Vector3 getDirFromTarget(GameActor targetActor, float len)
    {
        if (targetActor == null)
        {
            forceTimeout();
            return -len * m_actor.myTransform.forward;
        }
        return len * (m_actor.myTransform.position - targetActor.myTransform.position).normalized;
    }

    protected Vector3 getDirFromTarget(GameActor targetActor)
    {
        return getDirFromTarget(targetActor, 1.0f);
    }

    /// <summary>
    /// Point len units from the target on the side facing this actor. Example: target at (0,0,0),
    /// actor at (6,0,8) and len 2 give (1.2,0,1.6). With a null target, it forces a timeout and
    /// returns the actor's own position.
    /// </summary>
    protected Vector3 getPosFromTarget(GameActor targetActor, float len)
    {
        if (targetActor == null)
        {
            forceTimeout();
            return m_actor.myTransform.position;
        }
        return targetActor.myTransform.position + getDirFromTarget(targetActor, len);
    }

    protected Vector3 getDirToTarget(GameActor targetActor)
    {
        return getDirToTarget(targetActor, 1.0f);
    }



    /// <summary>
    /// Direction flattened to the actor's height, so turning toward a target above or below does
    /// not pitch the actor. Example: actor at (0,0,0) and target at (3,5,4) give (0.6,0,0.8) for
    /// len 1. A null target forces a timeout and returns the actor's forward.
    /// </summary>
    protected Vector3 getDirToTarget(GameActor targetActor, float len)
    {
        if (targetActor == null)
        {
            forceTimeout();
            return m_actor.myTransform.forward;
        }
        vScratch = targetActor.myTransform.position;
        vScratch.y = m_actor.myTransform.position.y;
        return len * (vScratch - m_actor.myTransform.position).normalized;
    }

    /// <summary>
    /// Unsigned angle in degrees, 0 to 180, between the actor's forward and the full 3D direction
    /// to t. Unlike getDirToTarget it keeps the height difference, which is what faceTarget feeds
    /// to the spine. Null gives 0.
    /// </summary>
    protected float getAngleUpToTarget(Transform t)
    {
        if (t == null)
        {
            return 0.0f;
        }
        vScratch = t.position - m_actor.myTransform.position;
        return Vector3.Angle(vScratch.normalized, m_actor.myTransform.forward);
    }

    /// <summary>
    /// Inherits getDirToTarget's null handling, so a null target yields a point one unit ahead of
    /// the actor and a forced timeout.
    /// </summary>
    protected Vector3 getPosToTarget(GameActor targetActor, float len)
    {        
        return m_actor.myTransform.position + getDirToTarget(targetActor, len);
    }


    /// <summary>
    /// Picks the first free spot around the target, tested with isNpcBlockingPos in this order: 2
    /// units to its right, 2 to its left, back-left, then back-right, the back diagonals lying
    /// about 2.83 units away. If all four are occupied, it returns the point 2 units from the
    /// target toward this actor without testing it. A null target gives the actor's own position.
    /// </summary>
    public virtual Vector3 getBaseAttackPosition(GameActor targetActor)
    {

        if (targetActor == null)
        {
            return m_actor.myTransform.position;
        }
        
        // try right side
        if (!isNpcBlockingPos(targetActor.myTransform.position + targetActor.myTransform.right * 2.0f))
        {
            return targetActor.myTransform.position + targetActor.myTransform.right * 2.0f;
        }
        if (!isNpcBlockingPos(targetActor.myTransform.position + targetActor.myTransform.right * -2.0f))
        {
            return targetActor.myTransform.position + targetActor.myTransform.right * -2.0f;
        }
        if (!isNpcBlockingPos(targetActor.myTransform.position + (targetActor.myTransform.forward * -2.0f + targetActor.myTransform.right * -2.0f)))
        {
            return targetActor.myTransform.position + (targetActor.myTransform.forward * -2.0f + targetActor.myTransform.right * -2.0f);
        }
        if (!isNpcBlockingPos(targetActor.myTransform.position + (targetActor.myTransform.forward * -2.0f + targetActor.myTransform.right * 2.0f)))
        {
            return targetActor.myTransform.position + (targetActor.myTransform.forward * -2.0f + targetActor.myTransform.right * 2.0f);
        }

        return getPosFromTarget(targetActor, 2.0f);
    }

    public void clearTargets()
    {
        targetEnemy = null;
        targetOther = null;
    }

    public virtual void onCallForHelp(GameActorNpc srcActorNpc)
    {
        
    }

    public virtual void callForHelp()
    {
        
    }

    /// <summary>
    /// Requires a non-null targetEnemy. Out of range, it returns CLOSE_MELEE to close in. In range,
    /// it draws up to 50 weighted candidates and returns the first one whose verifyInterval accepts
    /// that state's last entry time; if no draw passes, or there is no weight manager, it returns
    /// LUNGE.
    /// </summary>
    protected virtual ActorState.StateId selectCombatState()
    {
        if (m_actor.isInRangePosition(targetEnemy.myTransform.position, preferredAttackRange))
        {
            if (combatStateWeightInfoMgr != null)
            {
                selectedStateWeightInfo = null;
                for (int i = 0; i < 50; ++i)
                {
                    selectedStateWeightInfo = combatStateWeightInfoMgr.generate();
                    if (selectedStateWeightInfo != null
                        && selectedStateWeightInfo.verifyInterval(dictStateRoutine[selectedStateWeightInfo.stateId].timeLastEnter))
                    {
                        return selectedStateWeightInfo.stateId;
                    }
                }
            }

            return ActorState.StateId.LUNGE;
        }
        return ActorState.StateId.CLOSE_MELEE;
    }

    /// <summary>
    /// Default reports no enemy, so guard, roam and patrol never play the alert sound at this
    /// level.
    /// </summary>
    protected virtual bool isEnemyNearby()
    {
        return false;
    }

    /// <summary>
    /// Passes a 99999 range, but an actor is also only taken when nearer than the 9999 starting
    /// distance below.
    /// </summary>
    protected GameActor findClosestLivingActor(int layerToFind)
    {
        return findClosestLivingActor(layerToFind, 99999.0f);
    }

    /// <summary>
    /// Scans every registered NPC, skipping this actor, dead ones and those whose GameObject layer
    /// differs from layerToFind, which is a layer number, not a mask. Returns null when nothing
    /// qualifies.
    /// </summary>
    protected GameActor findClosestLivingActor(int layerToFind, float maxRange)
    {
        GameActor closestActor = null;
        float closestDist = 9999.0f;

        foreach (GameActorNpc actorNpc in GameActorNpc.listAllNpc)
        {
            if (actorNpc != m_actor)
            {
                if (!actorNpc.isDead())
                {
                    if (actorNpc.gameObject.layer == layerToFind)
                    {
                        float dist = Vector3.Distance(m_actor.myTransform.position, actorNpc.myTransform.position);
                        if (dist <= maxRange)
                        {
                            if (dist < closestDist)
                            {
                                closestDist = dist;
                                closestActor = actorNpc;
                            }
                        }
                    }
                }
            }
        }

        return closestActor;
    }

    public void faceTarget(GameActor targetActor)
    {
        faceTarget(targetActor, true);
    }

    /// <summary>
    /// Turns a fraction of the way on each call, so it has to be called every frame to complete a
    /// turn; nothing happens with a null target or while knocked down. The spine angle toward the
    /// target's default collider transform is only set while timeSinceInterrupt is under 2 seconds.
    /// </summary>
    public void faceTarget(GameActor targetActor, bool setSpineAngle)
    {
        if (targetActor != null && !m_actor.isKnockedDown())
        {
            m_actor.myTransform.rotation = 
                Quaternion.Slerp(m_actor.myTransform.rotation, 
                                 Quaternion.LookRotation(getDirToTarget(targetActor)), 
                                 turnRateMultiplier * Time.deltaTime);
            if (setSpineAngle)
            {
                if (m_actor.timeSinceInterrupt() < 2.0f)
                {
                    m_actor.getModel().setTargetSpineAngle(getAngleUpToTarget(targetActor.getModel().getDefaultColliderTransform()));
                }
            }
        }
    }

    /// <summary>
    /// Uses Unity's quaternion equality, which allows only a tiny tolerance, so faceTarget must
    /// have slerped almost exactly onto the look rotation. A null target gives false.
    /// </summary>
    protected bool isFacingTarget(GameActor targetActor)
    {
        if (targetActor != null)
        {
            if (m_actor.myTransform.rotation == Quaternion.LookRotation(getDirToTarget(targetActor)))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Slerps toward a world yaw of angleY degrees; like faceTarget, it needs repeated calls to
    /// finish.
    /// </summary>
    public void seekAngleY(float angleY)
    {
        m_actor.myTransform.rotation =
                Quaternion.Slerp(m_actor.myTransform.rotation,
                                 Quaternion.AngleAxis(angleY, Vector3.up),
                                 turnRateMultiplier * Time.deltaTime);
    }

    # region Timeouts

    /// <summary>
    /// The deadline is absolute: setTimeout(10) at Time.time 50 expires at 60.
    /// </summary>
    protected void setTimeout(float t)
    {
        timeout = Time.time + t;
    }

    /// <summary>
    /// Pushes the deadline about 116 days ahead, which in practice disables the timeout for lead,
    /// journey and follow while still letting forceTimeout end them.
    /// </summary>
    protected void clearTimeout()
    {
        timeout = Time.time + 9999999.0f;
    }

    /// <summary>
    /// Inclusive comparison, so a deadline equal to Time.time counts as expired.
    /// </summary>
    protected bool isTimeout()
    {
        if (Time.time >= timeout)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sets the deadline one second in the past so the next isTimeout check returns true.
    /// </summary>
    protected void forceTimeout()
    {
        timeout = Time.time - 1.0f;
    }
    
    # endregion    
    
    # endregion



    # region Basic States

    /// <summary>
    /// Holds position and checks for an enemy up to three times, one second apart. On detection it
    /// plays the attack sound and stops waiting early; either way it then requests the next state,
    /// about three seconds after entry when nothing is found.
    /// </summary>
    protected IEnumerator guard()
    {
        actorController.seekPos = m_actor.myTransform.position;
        for (int i = 0; i < 3; ++i)
        {

            if (isEnemyNearby())
            {
                playAttackSound();
                break;
            }
            yield return new WaitForSeconds(1.0f);
        }
        readyState();
    }

    /// <summary>
    /// The loop has no exit of its own, so this state lasts until another transition stops the
    /// coroutine through StopAllCoroutines.
    /// </summary>
    protected IEnumerator wait()
    {
        actorController.seekPos = m_actor.myTransform.position;
        
        bool done = false;
        while (!done)
        {
            yield return new WaitForSeconds(1.0f);
        }
        readyState();
    }

    /// <summary>
    /// Walks at 40% speed to the point fData units from targetOther on the near side, refreshing
    /// that point every frame to track a moving target. The loop ends on arrival, after 10 seconds,
    /// or through forceTimeout when targetOther is null. The APPROACH data has to be an
    /// ActorStateDataSimple for the cast to succeed; speed is restored before moving on to WAIT.
    /// </summary>
    protected IEnumerator approach()
    {
        ActorStateDataSimple dataSimple = (ActorStateDataSimple)getStateData(ActorState.StateId.APPROACH);

        actorController.seekPos = getPosFromTarget(targetOther, dataSimple.fData);

        setTimeout(10.0f);
        m_actor.setMoveSpeedScale(0.4f);
        while (!isAtSeekPos() && !isTimeout())
        {
            actorController.seekPos = getPosFromTarget(targetOther, dataSimple.fData);
            m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
            yield return null;
        }
        m_actor.setMoveSpeedScale(1.0f);

        readyState(ActorState.StateId.WAIT);
    }

    /// <summary>
    /// True if any collider on the NPC layer overlaps a sphere of this radius at the actor's
    /// position; the actor's own collider is not excluded.
    /// </summary>
    protected bool checkForNpc(float radius)
    {
        if (Physics.CheckSphere(m_actor.myTransform.position, radius, MyGameMgr.layerMaskNpc))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sweeps the controller's capsule, from its centre up by its height, along dir, and returns
    /// the distance to the first world-layer hit, or -1 when nothing is hit within distance.
    /// </summary>
    protected float checkForWorldObstacle(Vector3 dir, float distance)
    {
        p1 = m_actor.myTransform.position + cc.center;
        p2 = p1 + Vector3.up * cc.height;
        if (Physics.CapsuleCast(p1, p2, cc.radius, dir, out hitInfo, distance, MyGameMgr.layerMaskWorld))
        {
            return hitInfo.distance;
        }
        return -1f;
    }

    /// <summary>
    /// A position counts as reachable when NavMesh.CalculatePath finds a path from the actor with
    /// area mask 1, which admits only navmesh area index 0.
    /// </summary>
    protected bool isValidRoamPos(Vector3 pos)
    {
        if (path == null)
        {
            path = new NavMeshPath();
        }
        if (NavMesh.CalculatePath(m_actor.myTransform.position, pos, 1, path))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Tests a 0.5-unit sphere on the NPC layer; only the actor's own GameObject is ignored.
    /// </summary>
    protected bool isNpcBlockingPos(Vector3 pos)
    {
        Collider[] colliders = Physics.OverlapSphere(pos, 0.5f, MyGameMgr.layerMaskNpc);
        for (int i = 0; i < colliders.Length; ++i)
        {
            if (colliders[i].gameObject != m_actor.gameObject)
            {
                return true;
            }
        }
        return false;
    }   


    /// <summary>
    /// Example with roamRange 5: a point up to 5 units from homePos is drawn in the horizontal
    /// plane, and after three draws without a navmesh path the actor targets its own position
    /// instead. It then walks for up to 10 seconds and finally idles 4 to 9 seconds before
    /// requesting the next state, because the integer Random.Range excludes 10.
    /// </summary>
    protected IEnumerator roam()
    {
        if (roamRange > 0)
        {
            bool done = false;
            int attempts = 0;
            while (!done)
            {
                ++attempts;
                offsetCircle = UnityEngine.Random.insideUnitCircle * roamRange;
                Vector3 vOffset = new Vector3(offsetCircle.x, 0, offsetCircle.y);
                if (isValidRoamPos(homePos + vOffset))
                {
                    actorController.seekPos = homePos + vOffset;
                    done = true;
                }
                else if (attempts == 3)
                {
                    actorController.seekPos = m_actor.myTransform.position;
                    done = true;
                }
            }

            setTimeout(10.0f);
            while (!actorController.isAtSeekPos() && !isTimeout())
            {
                m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
                yield return null;

                // Enemy check limited to once per second. Breaking out skips the rest of the walk
                // but still runs the idle loop below, whose own check ends it after one second.
                if (UnityEngine.Time.time > timeLastEnemyCheck + 1.0f)
                {
                    timeLastEnemyCheck = UnityEngine.Time.time;
                    if (isEnemyNearby())
                    {
                        playAttackSound();
                        break;
                    }
                }
            }
        }

        int randomWait = UnityEngine.Random.Range(4, 10);
        for (int i = 0; i < randomWait; ++i)
        {
            if (isEnemyNearby())
            {
                // Forcing the index past the bound ends the loop after the current one-second
                // yield.
                i = 9999;
            }
            yield return new WaitForSeconds(1.0f);
        }
        readyState();
    }

    /// <summary>
    /// Cycles through the patrol route: stop, wait delayAtEnd or delayAtPoints whole seconds with
    /// fractions truncated, walk to the next point for up to 60 seconds, then report the reached
    /// point. The outer loop has no exit; it ends when readyState leads processStates to stop the
    /// coroutine, which is why the enemy branch calls readyState rather than returning.
    /// </summary>
    protected IEnumerator patrol()
    {
        ActorStateDataPatrol patrol = (ActorStateDataPatrol)getStateData(ActorState.StateId.PATROL);

        // set patrol speed
        if (patrol != null && patrol.speedFactor > 0.0f)
        {
            m_actor.setMoveSpeedScaleImmediate(patrol.speedFactor);
        }

        if (patrol != null)
        {
            while (true)
            {
                // Seek is set to the current position so the actor stands still during the wait.
                actorController.seekPos = m_actor.myTransform.position;

                bool isAtEnd = false;
                Vector3 nextPos = patrol.getNextPatrolPosition(m_actor.myTransform.position, 
                                                               out isAtEnd);

                int randomWait = 0;
                if (isAtEnd)
                {
                    randomWait = (int)patrol.delayAtEnd;
                }
                else
                {
                    randomWait = (int)patrol.delayAtPoints;
                }
                for (int i = 0; i < randomWait; ++i)
                {
                    if (isEnemyNearby())
                    {
                        i = 9999;
                    }
                    yield return new WaitForSeconds(1.0f);
                }

                setTimeout(60.0f);
                actorController.seekPos = nextPos;
                while (!actorController.isAtSeekPos() && !isTimeout())
                {

                    m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
                    yield return null;

                    if (UnityEngine.Time.time > timeLastEnemyCheck + 1.0f)
                    {
                        timeLastEnemyCheck = UnityEngine.Time.time;
                        if (isEnemyNearby())
                        {
                            playAttackSound();
                            readyState();
                            break;
                        }
                    }
                    
                }
                // Only a real arrival triggers onReachedPatrol, and a timeout moves straight on to
                // the next cycle. The reported point is the route point closest to the actor,
                // looked up again rather than taken from nextPos.
                if (actorController.isAtSeekPos())
                {
                    int patrolIndex = patrol.getClosestPatrolIndex(m_actor.myTransform.position);

                    onReachedPatrol(patrol.tRoutePoints[patrolIndex]);
                    yield return null;
                }
            }
        }
    }

    /// <summary>
    /// When the reached route point carries a WorldDoorway, the actor is moved straight to the
    /// doorway's destination transform.
    /// </summary>
    public virtual void onReachedPatrol(Transform t)
    {        
        //  see if this is a door
        WorldDoorway doorway = t.GetComponent<WorldDoorway>();
        if (doorway != null)
        {
            m_actor.myTransform.position = doorway.tDestination.position;
        }
    }

    /// <summary>
    /// Example: preferredAttackRange 2.5 puts the goal 1.875 units from the enemy toward this
    /// actor. The goal is recomputed each frame to follow the enemy and swapped for
    /// getBaseAttackPosition when another NPC stands on it. The loop ends on arrival, in attack
    /// range, after 10 seconds, or at once if targetEnemy is null.
    /// </summary>
    protected IEnumerator closeMelee()
    {
        actorController.seekPos = getPosFromTarget(targetEnemy, preferredAttackRange * 0.75f);
        setTimeout(10.0f);
        while (!isAtSeekPosOrAttackPos() && !isTimeout())
        {
            actorController.seekPos = getPosFromTarget(targetEnemy, preferredAttackRange * 0.75f);
            if (isNpcBlockingPos(actorController.seekPos))
            {
                actorController.seekPos = getBaseAttackPosition(targetEnemy);
            } 
            m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
            yield return null;
        }
        readyState();
    }
    
    /// <summary>
    /// Integer Random.Range(2, 3) excludes its upper bound, so numAttacks is 2. The state closes in
    /// for up to 5 seconds only when not already in range, then stands, faces the enemy and attacks
    /// each time the attack timer is ready until the count reaches zero. The attack phase has no
    /// timeout.
    /// </summary>
    protected IEnumerator flurry()
    {
        int numAttacks = UnityEngine.Random.Range(2, 3);

        m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
        if (!isAttackPos())
        {
            actorController.seekPos = getPosFromTarget(targetEnemy, preferredAttackRange);
            setTimeout(5.0f);
            while (!isAtSeekPosOrAttackPos() && !isTimeout())
            {
                m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
                yield return null;
            }
        }

        m_actor.combatState = GameActor.CombatState.MELEE_IDLE;

        while (numAttacks > 0)
        {
            // Seek is pinned to the current position so the controller stops, and the move state
            // becomes IDLE once the controller reports arrival.
            actorController.seekPos = m_actor.myTransform.position;
            if (actorController.isAtSeekPos())
            {
                m_actor.moveStateBase = Actor.MoveState.IDLE;
            }
            else
            {
                m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
            }
            faceTarget(targetEnemy);

            // attack
            if (m_actor.timerAttack.isReady())
            {
                m_actor.onAttack();
                numAttacks--;
            }
            yield return null;
        }

        readyState();
    }

    /// <summary>
    /// Same sequence as flurry, with a single attack.
    /// </summary>
    protected IEnumerator lunge()
    {
        int numAttacks = 1;

        m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
        if (!isAttackPos())
        {
            actorController.seekPos = getPosFromTarget(targetEnemy, preferredAttackRange);
            setTimeout(5.0f);
            while (!isAtSeekPosOrAttackPos() && !isTimeout())
            {
                m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
                yield return null;
            }
        }

        m_actor.combatState = GameActor.CombatState.MELEE_IDLE;

        while (numAttacks > 0)
        {
            actorController.seekPos = m_actor.myTransform.position;
            if (actorController.isAtSeekPos())
            {
                m_actor.moveStateBase = Actor.MoveState.IDLE;
            }
            else
            {
                m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
            }
            faceTarget(targetEnemy);

            // attack
            if (m_actor.timerAttack.isReady())
            {
                m_actor.onAttack();
                numAttacks--;
            }
            yield return null;
        }

        readyState();
    }

    /// <summary>
    /// Holds position and plays one non-looping taunt clip from the model's taunt group on a layer
    /// two above the default attack layer, shaking the camera with the clip's configured power and
    /// duration. It waits the clip length plus one second before requesting the next state.
    /// </summary>
    protected IEnumerator taunt()
    {
        print("running taunt state");

        actorController.seekPos = m_actor.myTransform.position;

        AnimGroup grp = m_actor.getModel().getModelDef().getGroup(GameModel.ANIM_GROUP_TAUNT);
        grp.configure(m_actor.getModel(), GameModel.DEFAULT_ATTACK_LAYER+2, UnityEngine.WrapMode.Once);
        AnimConfig animConfig = grp.getNextAnim();
        AnimationState animState = m_actor.getModel().queueAnimation(animConfig.name);

        CameraMgr.instance.shakeCamera(m_actor.myTransform.position, animConfig.shakePower, animConfig.shakeDuration);
        print("taunt anim playing: " + animState.name + " length" + animState.length);

        yield return new WaitForSeconds(animState.length + 1.0f);

        readyState();
    }

    /// <summary>
    /// Backs away to 4 units from the enemy for about 3 seconds with random variance, while facing
    /// the enemy. It takes the block stance only once it has reached that spot and carries a
    /// shield, then resets to MELEE_IDLE and goes straight to LUNGE.
    /// </summary>
    protected IEnumerator defend()
    {
        actorController.seekPos = getPosFromTarget(targetEnemy, 4.0f);
        m_actor.moveStateBase = Actor.MoveState.MOVE_BACK;
        float timeDone = Time.time + GameUtil.getRandomVariance(3.0f, 0.25f);
        while (Time.time < timeDone)
        {
            if (actorController.isAtSeekPos() && m_actor.hasShieldEquipped())
            {
                m_actor.combatState = GameActor.CombatState.BLOCK;
            }
            m_actor.moveStateBase = Actor.MoveState.MOVE_BACK;
            faceTarget(targetEnemy);
            yield return null;
        }
        m_actor.combatState = GameActor.CombatState.MELEE_IDLE;
        readyState(ActorState.StateId.LUNGE);
    }

    /// <summary>
    /// Strafes left by about 2 units with random variance while turning to face the enemy, for at
    /// most 3 seconds, then requests the next state.
    /// </summary>
    protected IEnumerator circleLeft()
    {
        faceTarget(targetEnemy);
        actorController.seekPos = m_actor.myTransform.position + 
                                    ( -m_actor.myTransform.right * GameUtil.getRandomVariance(2.0f, 0.5f) );
        m_actor.moveStateBase = Actor.MoveState.STRAFE_LEFT;
        setTimeout(3.0f);
        while (!actorController.isAtSeekPos() && !isTimeout())
        {
            faceTarget(targetEnemy);
            m_actor.moveStateBase = Actor.MoveState.STRAFE_LEFT;
            yield return null;
        }
        m_actor.combatState = GameActor.CombatState.MELEE_IDLE;
        readyState();
    }

    /// <summary>
    /// Mirror of circleLeft, using the positive right vector.
    /// </summary>
    protected IEnumerator circleRight()
    {
        faceTarget(targetEnemy);
        actorController.seekPos = m_actor.myTransform.position + 
                                    ( m_actor.myTransform.right * GameUtil.getRandomVariance(2.0f, 0.5f) );
        m_actor.moveStateBase = Actor.MoveState.STRAFE_RIGHT;
        setTimeout(3.0f);
        while (!actorController.isAtSeekPos() && !isTimeout())
        {
            m_actor.moveStateBase = Actor.MoveState.STRAFE_RIGHT;
            faceTarget(targetEnemy);
            yield return null;
        }
        m_actor.combatState = GameActor.CombatState.MELEE_IDLE;
        readyState();
    }

    /// <summary>
    /// Moves to 8 units from the enemy on the actor's side, for up to 6 seconds. With an enemy and
    /// a ranged weapon it then requests RANGED_ATTACK; otherwise getNextState decides.
    /// </summary>
    protected IEnumerator retreat()
    {
        // delay one frame
        yield return null;

        actorController.seekPos = getPosFromTarget(targetEnemy, 8.0f);
        
        setTimeout(6.0f);
        while (!isAtSeekPos() && !isTimeout())
        {
            m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
            yield return null;
        }
        if (targetEnemy != null)
        {
            if (m_actor.hasRangedWeaponEquipped())
            {
                readyState(ActorState.StateId.RANGED_ATTACK);
            }
            else
            {
                readyState();
            }
        }
        else
        {
            readyState();
        }
    }

    /// <summary>
    /// Runs for 10 seconds, re-aiming once per second at a point 10 units further from the enemy,
    /// measured from the actor's own position. When no navmesh path reaches that point, the actor
    /// heads 10 units to its own right instead. A null targetEnemy forces the timeout so the state
    /// ends at the next check.
    /// </summary>
    protected IEnumerator flee()
    {
        m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
        actorController.seekPos = getPosFromTarget(targetEnemy, 10.0f);
        setTimeout(10.0f);
        while (!isTimeout())
        {
            if (targetEnemy == null)
            {
                forceTimeout();
                m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
                yield return null;
            }
            else
            {
                actorController.seekPos = m_actor.myTransform.position + 
                                            getDirFromTarget(targetEnemy, 10.0f);

                if (!isValidRoamPos(actorController.seekPos))
                {
                    actorController.seekPos = m_actor.myTransform.position + m_actor.myTransform.right * 10.0f;
                }
        
                m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
                yield return new WaitForSeconds(1.0f);
            }
        }
        readyState();
    }

    /// <summary>
    /// Death sequence: tilt the model to the ground normal found up to 20 units below, then a frame
    /// later switch to the death shader with dissolve fully on. After 5 seconds it freezes a
    /// ragdoll and spawns a loot container when loot remains, then waits until that loot is gone
    /// before DEAD_REMOVE. moveStateBase is written as DEAD again at each step.
    /// </summary>
    protected IEnumerator dead()
    {
        m_actor.moveStateBase = Actor.MoveState.DEAD;

        // align gameModel to ground
        RaycastHit hitInfo;
        if (Physics.Raycast(m_actor.myTransform.position, -Vector3.up, out hitInfo, 20.0f, MyGameMgr.layerMaskWorld))
        {
            m_actor.getModel().transform.localRotation =
                Quaternion.FromToRotation(Vector3.up, hitInfo.normal);
        }

        yield return null;

        // set death shader
        m_actor.getModel().setModelShader(m_actor.getModel().getDeathShader());
        m_actor.getModel().setModelShaderFloat(GameModel.PROP_DISSOLVE_POWER, 1f);
        m_actor.getModel().setModelShaderColor(GameModel.PROP_DISSOLVE_COLOR, m_actor.getModel().getDeathColor());

        m_actor.moveStateBase = Actor.MoveState.DEAD;

        yield return new WaitForSeconds(5.0f);

        if (m_actor.getModel().getModelDef().ragdollDeath)
        {
            m_actor.getModel().setKinematic(true);
        }

        // drop remaining loot
        if (!m_actor.inventory.isLootEmpty())
        {
            // The container comes from the object pool, so its parent is cleared and it is named
            // and placed here before receiving the actor's inventory. Placement defaults to one
            // unit above the actor and moves to the spine mount plus 30% of the controller height
            // when the model has that mount.
            GameObject objLoot = ObjectPoolMgr.instance.retrieveObject(LootDefMgr.POOL_LOOT_CONTAINER);
            objLoot.name = m_actor.name + " (dead)";
            objLoot.transform.position = m_actor.myTransform.position + Vector3.up; // default
            objLoot.transform.parent = null;

            if (m_actor.getModel().hasMountPoint(GameModel.MOUNT_SPINE))
            {
                print("using model spine for loot posiiton");
                objLoot.transform.position = m_actor.getModel().getMountPointByName(GameModel.MOUNT_SPINE).position +
                                             (cc.height * 0.3f * Vector3.up);
            }
            else
            {
                print("model has no spine for loot positioning");
            }

            LootContainer loot = objLoot.GetComponent<LootContainer>();
            loot.setInventory(m_actor.inventory);
        }

        // DEAD_REMOVE waits until the inventory has no loot left, checking once per second.
        while (!m_actor.inventory.isLootEmpty())
        {
            m_actor.moveStateBase = Actor.MoveState.DEAD;
            yield return new WaitForSeconds(1.0f);
        }

        readyState(ActorState.StateId.DEAD_REMOVE);
    }

    /// <summary>
    /// Random.Range(1, 101) returns 1 to 100, so dynamicLootChance acts as a percentage: with 25,
    /// rolls of 1 to 25 drop the extra loot.
    /// </summary>
    protected IEnumerator deadRemove()
    {
        // drop additional dynamic loot
        if (UnityEngine.Random.Range(1, 101) <= m_actor.asNpc().dynamicLootChance && m_actor.asNpc().dynamicLoot != null)
        {
            GameObject objLoot = Instantiate(m_actor.asNpc().dynamicLoot, m_actor.myTransform.position + Vector3.up, Quaternion.identity) as GameObject;
            // Waits one frame before giving the new object's Rigidbody an upward velocity of 1
            // unit per second.
            if (objLoot.GetComponent<Rigidbody>() != null)
            {
                yield return null;
                Debug.Log("adding force to rigid body");
                objLoot.GetComponent<Rigidbody>().velocity = new Vector3(0, 1, 0);
            }
        }

        m_actor.moveStateBase = Actor.MoveState.DEAD;
        m_actor.notifyStartDeadRemove();

        float timeElapsed = 0.0f;
        bool done = false;
        float totalTime = 1f;
        m_actor.getModel().setModelShaderFloat(GameModel.PROP_DISSOLVE_POWER, 1.0f);

        // Fades the dissolve power down from 1 over about 1.1 seconds: t is elapsed time over a
        // totalTime of 1, capped at 1.1, so the last value written is -0.1. notifyFinishDeadRemove
        // follows the final frame of the fade.
        while (!done)
        {
            timeElapsed += Time.deltaTime;
            float t = timeElapsed / totalTime;
            if (t >= 1.1f)
            {
                t = 1.1f;
                done = true;
            }
            m_actor.moveStateBase = Actor.MoveState.DEAD;
            m_actor.getModel().setModelShaderFloat(GameModel.PROP_DISSOLVE_POWER, 1.0f - t);
            yield return null;
        }

        m_actor.notifyFinishDeadRemove();
    }
    
    /// <summary>
    /// Turns toward the player without spine adjustment and stands idle. With a valid current
    /// dialog id, it turns for at most one second, stopping early once isFacingTarget agrees, then
    /// hands the actor to CutSceneDialog and enters TALK; otherwise it just faces the player for
    /// one second.
    /// </summary>
    protected IEnumerator greet()
    {
        targetOther = GameActorPlayer.instance;
        faceTarget(targetOther, false);
        actorController.seekPos = m_actor.myTransform.position;
        m_actor.moveStateBase = Actor.MoveState.IDLE;

        // check if we have a dialog to talk about
        if (Util.isValid(m_actor.asNpc().getNpcDef().getCurrentDialogId()))
        {
            setTimeout(1.0f);
            while (!isTimeout())
            {
                faceTarget(targetOther, false);
                m_actor.moveStateBase = Actor.MoveState.IDLE;

                // if facing player, time out and start dialog
                if (isFacingTarget(targetOther))
                {
                    forceTimeout();
                }
                yield return null;
            }

            // hook up dialog with actor
            CutSceneDialog.instance.initDialog(m_actor.asNpc());
            readyState(ActorState.StateId.TALK);
        }
        else
        {
            // nothing to say, just exist for the time being
            setTimeout(1.0f);
            while (!isTimeout())
            {
                faceTarget(targetOther, false);
                m_actor.moveStateBase = Actor.MoveState.IDLE;
                yield return null;
            }
            readyState();
        }
    }

    /// <summary>
    /// Holds position; the loop has no exit, so talking lasts until another transition stops this
    /// coroutine.
    /// </summary>
    protected IEnumerator talk()
    {
        actorController.seekPos = m_actor.myTransform.position;

        yield return null;

        bool done = false;
        while (!done)
        {
            yield return new WaitForSeconds(1.0f);
        }
        readyState();
    }
    
    /// <summary>
    /// Stops the model's animation for fData seconds, taken from the FREEZE state's simple data.
    /// Animation is turned back on only for a living actor; this state does not re-enable it for
    /// one that died meanwhile.
    /// </summary>
    protected IEnumerator freeze()
    {
        ActorStateDataSimple dataSimple = (ActorStateDataSimple)getStateData(ActorState.StateId.FREEZE);

        actorController.seekPos = m_actor.myTransform.position;
        m_actor.getModel().getModelAnimation().enabled = false;

        yield return new WaitForSeconds(dataSimple.fData);
        if (!m_actor.isDead())
        {
            m_actor.getModel().getModelAnimation().enabled = true;
        }

        readyState();
    }
    
    /// <summary>
    /// Turns toward the yaw in fData for one second, then idles in a loop with no exit of its own;
    /// another transition has to end it.
    /// </summary>
    protected IEnumerator work()
    {
        ActorStateDataSimple dataSimple = (ActorStateDataSimple)getStateData(ActorState.StateId.WORK);

        // set facing
        setTimeout(1.0f);
        while (!isTimeout())
        {
            seekAngleY(dataSimple.fData);
            yield return null;
        }

        bool done = false;
        while (!done)
        {
            yield return new WaitForSeconds(1.0f);
        }

        yield return null;
    }
    
    /// <summary>
    /// Escorts the player to the object named by sData, at speed scale fData when positive,
    /// checking once per second with no time limit. Branches are tested in order: arrival ends it;
    /// a cutscene or an unready move timer holds position; the player within 5 units lets the actor
    /// walk on, as does being farther from the destination than the player. Otherwise the player
    /// lags, so the actor stops a second and, if the player is still beyond 5 units, walks toward
    /// them for up to a second until they are in view.
    /// </summary>
    protected IEnumerator lead()
    {
        ActorStateDataSimple dataSimple = (ActorStateDataSimple)getStateData(ActorState.StateId.LEAD);

        GameObject objDestination = GameObject.Find(dataSimple.sData);
        float moveSpeedScale = dataSimple.fData;

        if (moveSpeedScale > 0.0f)
        {
            m_actor.setMoveSpeedScaleImmediate(moveSpeedScale);
        }

        Transform tDest = objDestination.transform;
        targetOther = GameActorPlayer.instance;
        bool done = false;
        bool destinationReached = false;

        clearTimeout();
        while (!done)
        {
            if (isTimeout())
            {
                done = true;
            }
            else if (m_actor.isAtPositionIgnoreY(tDest.position))
            {
                done = true;
                destinationReached = true;
            }
            else if (CutScene.cutSceneIsRunning)
            {
                actorController.seekPos = m_actor.myTransform.position;
            }
            else if (!m_actor.timerMove.isReady())
            {
                actorController.seekPos = m_actor.myTransform.position;
            }
            else if (m_actor.isInRangePosition(targetOther.myTransform.position, 5.0f))
            {
                // Only this branch resets the controller's path timer before retargeting the
                // destination.
                actorController.resetPathTimer();
                actorController.seekPos = tDest.position;
                m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
            }
            else if (Vector3.Distance(m_actor.myTransform.position, tDest.position) > Vector3.Distance(targetOther.myTransform.position, tDest.position))
            {
                actorController.seekPos = tDest.position;
                m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
            }
            else
            {
                actorController.seekPos = m_actor.myTransform.position;
                yield return new WaitForSeconds(1f);
                if (!m_actor.isInRangePosition(targetOther.myTransform.position, 5f))
                {
                    float turnTimeStart = Time.time;
                    while (Time.time - turnTimeStart < 1f)
                    {
                        if (!m_actor.isInView(targetOther))
                        {
                            actorController.seekPos = targetOther.myTransform.position;
                            m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
                        }
                        else
                        {
                            actorController.seekPos = m_actor.myTransform.position;
                            m_actor.moveStateBase = Actor.MoveState.IDLE;
                        }
                        yield return null;
                    }
                }
                yield return null;
            }
            yield return new WaitForSeconds(1.0f);
        }

        if (destinationReached)
        {
            // wait a second or two and let go
            yield return new WaitForSeconds(1f);
        }

        readyState();
    }

    /// <summary>
    /// Same loop as lead, with a fallback destination and options from the JOURNEY data. If no
    /// object named sData exists, the data's comp is used when it is a Transform. bData keeps the
    /// actor moving during cutscenes, and a positive nData sets a leash distance to the player.
    /// </summary>
    protected IEnumerator journey()
    {
        ActorStateDataSimple dataSimple = (ActorStateDataSimple)getStateData(ActorState.StateId.JOURNEY);

        GameObject objDestination = GameObject.Find(dataSimple.sData);
        if (objDestination == null)
        {
            print("Could not find destination: *" + dataSimple.sData + "*");
            if (dataSimple.comp != null
                && dataSimple.comp is Transform)
            {
                objDestination = dataSimple.comp.gameObject;
            }
        }
        Transform tDest = objDestination.transform;

        float moveSpeedScale = dataSimple.fData;

        
        if (moveSpeedScale > 0.0f)
        {
            m_actor.setMoveSpeedScaleImmediate(moveSpeedScale);
        }

        bool done = false;
        bool destinationReached = false;

        clearTimeout();
        while (!done)
        {
            if (isTimeout())
            {
                done = true;
            }
            else if (m_actor.isAtPositionIgnoreY(tDest.position))
            {
                done = true;
                destinationReached = true;
            }
            else if (CutScene.cutSceneIsRunning && !dataSimple.bData)
            {
                actorController.seekPos = m_actor.myTransform.position;
            }
            else if (!m_actor.timerMove.isReady())
            {
                actorController.seekPos = m_actor.myTransform.position;
                m_actor.moveStateBase = Actor.MoveState.IDLE;
            }
            // make sure we aren't too far from player
            else if (dataSimple.nData > 0)
            {
                // Example with nData 10 and the player 12 units away: if the actor is 20 units
                // from the destination and the player 8, the actor is behind and keeps walking; if
                // the actor is 5 away and the player 15, it idles until the player catches up.
                scratchDist = Vector3.Distance(m_actor.myTransform.position, GameActorPlayer.instance.myTransform.position);
                if (scratchDist > dataSimple.nData)
                {
                    if (Vector3.Distance(m_actor.myTransform.position, tDest.position) > Vector3.Distance(GameActorPlayer.instance.myTransform.position, tDest.position))
                    {
                        actorController.seekPos = tDest.position;
                        m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
                    }
                    else
                    {
                        m_actor.moveStateBase = Actor.MoveState.IDLE;
                        actorController.seekPos = m_actor.myTransform.position;
                    }
                }
                else
                {
                    actorController.seekPos = tDest.position;
                    m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
                }
            }
            else
            {
                actorController.seekPos = tDest.position;
                m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
            }
            yield return new WaitForSeconds(1.0f);
        }

        if (destinationReached)
        {
            // wait a second or two
            yield return new WaitForSeconds(1f);
        }

        readyState();
    }

    /// <summary>
    /// Follows the player with checks once per second and no time limit. Branch order matters: the
    /// elevator branch comes before the 5-unit stop, so the follower closes to within 1.5 units
    /// while the player rides an elevator. Beyond 20 units, the follower is moved to 5 units behind
    /// the player and dropped to the world height there when one is found, before any cutscene or
    /// timer check can hold it.
    /// </summary>
    protected IEnumerator follow()
    {
        Transform tDest = GameActorPlayer.instance.transform;
        bool done = false;

        clearTimeout();
        while (!done)
        {
            if (isTimeout())
            {
                done = true;
            }
            else if (Elevator.playerInElevator && !m_actor.isInRangePosition(tDest.position, 1.5f))
            {
                actorController.seekPos = tDest.position;
                m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
            }
            else if (m_actor.isInRangePosition(tDest.position, 5.0f))
            {
                actorController.seekPos = m_actor.myTransform.position;
                m_actor.moveStateBase = Actor.MoveState.IDLE;
            }
            else if (!m_actor.isInRangePosition(tDest.position, 20f))
            {
                m_actor.myTransform.position = tDest.position + -5f * tDest.forward;
                float height = 0f;
                if (MyGameMgr.getInstance().getWorldHeight(m_actor.myTransform.position, out height))
                {
                    Vector3 pos = m_actor.myTransform.position;
                    pos.y = height;
                    m_actor.myTransform.position = pos;
                }
                actorController.seekPos = m_actor.myTransform.position;
                m_actor.moveStateBase = Actor.MoveState.IDLE;
            }
            else if (CutScene.cutSceneIsRunning)
            {
                actorController.seekPos = m_actor.myTransform.position;
            }
            else if (!m_actor.timerMove.isReady())
            {
                actorController.seekPos = m_actor.myTransform.position;
                m_actor.moveStateBase = Actor.MoveState.IDLE;
            }
            else
            {
                actorController.seekPos = tDest.position;
                m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
            }
            yield return new WaitForSeconds(1.0f);
        }

        readyState();
    }
    
    /// <summary>
    /// Equipping waits until the attack timer is ready; with a melee weapon already equipped, it
    /// goes straight to requesting the next state.
    /// </summary>
    protected IEnumerator readyMelee()
    {

        if (!m_actor.hasMeleeWeaponEquipped())
        {
            while (!m_actor.timerAttack.isReady())
            {
                yield return null;
            }
            m_actor.asNpc().equipMelee();
            print("equipped melee weapon");
        }

        readyState();
    }
    
    /// <summary>
    /// Ranged counterpart of readyMelee.
    /// </summary>
    protected IEnumerator readyRanged()
    {
        if (!m_actor.hasRangedWeaponEquipped())
        {
            while (!m_actor.timerAttack.isReady())
            {
                yield return null;
            }
            m_actor.asNpc().equipRanged();
        }

        readyState();
    }
    
    #endregion
}
