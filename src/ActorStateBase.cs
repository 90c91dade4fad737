/*
 * Base for actor AI states. It holds the acting actor, that actor's ActorController (looked up
 * once at construction) and an optional target actor set later through setTargetActor.
 */
using UnityEngine;

public class ActorStateBase : StateBase {

    public enum ActorStateId
    {
        GUARD,
        ROAM,
        PATROL,
        WORK,
        JOURNEY,
        CRAFT,
        CUSTOM,
        LAST
    }

    public GameActor srcActor=null;
    public ActorController srcActorController = null;
    public GameActor targetActor=null;

    public ActorStateBase(int stateId, GameActor srcActor):base(stateId)
    {
        this.srcActor = srcActor;
        // srcActor must be non-null here. The controller is null if the GameObject has no
        // ActorController.
        this.srcActorController = srcActor.gameObject.GetComponent<ActorController>();
    }
    public void setTargetActor(GameActor actor)
    {
        targetActor = actor;
    }
} 
