/*
 * Runs a companion that fights enemies within aggroRange. Each update refreshes the target and, if
 * one exists, readies the state chosen by selectCombatState before processing states. The target
 * is kept while it is alive and in range, and dropped otherwise. A fresh search over the enemy
 * layer happens only once targetEnemy is null. At init the companion joins the friendly layer and
 * equips a ranged weapon if it carries one, otherwise a melee weapon.
 */
using UnityEngine;

public class ActorAllyStateMgr : ActorStateMgr
{
    public float aggroRange = 15.0f;
   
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
            gameObject.layer = MyGameMgr.LAYER_FRIENDLY;
            effectLayerList.addLayer(MyGameMgr.LAYER_ENEMY);
            if (m_actor.inventory.hasItemType(ItemDef.ItemType.WEAPON_RANGE))
                m_actor.asNpc().equipRanged();
            else
                m_actor.asNpc().equipMelee();
        }
    }

    public override void onUpdate() {
        if (!m_actor.isDead()) {
            targetEnemy = updateEnemyTarget();
            if (targetEnemy != null)
                readyState(selectCombatState());
        }
        processStates();
    }
	#endregion
    #region state properties
	#endregion

    protected override GameActor findEnemyInRange(float range) 
    {
        // The shifted bit makes the overlap test see only colliders on the enemy layer.
        Collider[] list = Physics.OverlapSphere(m_actor.myTransform.position, range, 1 << MyGameMgr.LAYER_ENEMY);
        // Returns the first living actor in the array order, which is not necessarily the nearest
        // one.
        for (int i = 0; i < list.Length; i++)
        {
            GameActor actor = list[i].GetComponent(typeof(GameActor)) as GameActor;
            if (!actor.isDead())
                return actor;
        }
        return null;
    }

    //*****************************************
    #region state methods
    public override ActorState.StateId getNextState() {
        // Reuses the same target refresh as onUpdate, falling back to the default state when no
        // living target remains.
        targetEnemy = updateEnemyTarget();
        if (targetEnemy != null && !targetEnemy.isDead())
            return selectCombatState();
        else
            return defaultStateId;
    }

    /// <summary>
    /// For example, a target 16 units away with aggroRange 15 yields null here; because callers
    /// store that null, the next call searches again. Any running cutscene suppresses targeting
    /// entirely.
    /// </summary>
    protected GameActor updateEnemyTarget()
    {
        if (CutScene.cutSceneIsRunning) 
            return null;
        
        if (targetEnemy != null) {
            if (targetEnemy.isDead())
                return null;
            if (m_actor.isInRangePosition(targetEnemy.myTransform.position, aggroRange))
                return targetEnemy;
            else
                return null;
        }
        else
            return findEnemyInRange(aggroRange);
    }
	#endregion
	public void onActivate()
	{
    }
}
