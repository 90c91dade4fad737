/*
 * Makes wildlife flee from anything nearby or anything that hits it. On every game tick, and
 * whenever the next state is chosen, targetEnemy is overwritten with whatever findActorInRange
 * returns within fleeRange. A found actor triggers FLEE unless it has the same name as this
 * animal. Being hit while no target is held also triggers FLEE toward that attacker's threat.
 */
using UnityEngine;

public class ActorAnimalStateMgr : ActorStateMgr
{
    public float fleeRange = 10.0f;
   
    private void Awake()
    {
        GameMgr.registerGameBehaviour(this, 0.25f);        // need to do this in child classes so game knows what type they are
        m_actor = GetComponent<GameActor>();
        actorController = GetComponent<ActorController>();
        cc = GetComponent<CharacterController>();
    }

    #region event handlers
    public override void onGameInit(GameBehaviour.InitLevel level) 
    {
        if (level == GameBehaviour.InitLevel.THREE)
        {
            initStateRoutines();

            actorController.seekPos = m_actor.myTransform.position;
            homePos = transform.position;
            readyState(currentStateId);
            // don't listen to friendlies, since we're just an animal!
        }
    }

    
    /// <summary>
    /// Only the first hit taken while no target is held changes state. The next tick's search
    /// overwrites this target, possibly with null.
    /// </summary>
    public override void onHit(GameActor actorSource, int damage)
    {
        if (m_actor.isDead()) return;
        if (targetEnemy == null)
        {
            targetEnemy = actorSource;
            print("hit by actor: " + actorSource.name);
            readyState(ActorState.StateId.FLEE);
        }
    }

    public override void onGameTick()
    {
        if (m_actor.isDead()) return;
        targetEnemy = findActorInRange(fleeRange);
        // Any actor sharing this animal's name is ignored, so the animal never flees from it.
        if (targetEnemy != null && targetEnemy.name != m_actor.name)
            readyState(ActorState.StateId.FLEE);
    }


	#endregion
    #region state properties
	#endregion
    //*****************************************
    #region state methods
    public override ActorState.StateId getNextState()
    {
        // An actor with the same name counts as no threat, which keeps the default state.
        targetEnemy = findActorInRange(fleeRange);
        if (targetEnemy != null)
        {
            if (targetEnemy.name != m_actor.name)
                return ActorState.StateId.FLEE;
            else
                return defaultStateId;
        }
        else
            return defaultStateId;
    }
	#endregion
	public void onActivate()
	{
    }
}
