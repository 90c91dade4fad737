/*
 * Moves a GameActor each frame using the inherited pathing. onUpdate refreshes the path, which is
 * itself limited to one recalculation per pathCalcInterval. onFrame picks a steering point and
 * then calls the actor's doMovement. At init level THREE, seekPos is set to the actor's current
 * position, so the actor idles until something assigns a new target. Setting doMovement to false
 * skips both path refresh and steering.
 */
using UnityEngine;

public class ActorControllerDefault : ActorController
{
    protected GameActor m_actor;
    public bool doMovement = true;

    private void Awake()
    {
        myTransform = transform;
        m_actor = GetComponent<GameActor>();
        GameMgr.registerGameBehaviour(this, 0.25f);
        updateFrame = true;
    }
    public override void onGameInit(GameBehaviour.InitLevel level)
    {
        switch(level)
        {
            case InitLevel.ONE:
                break;
            case InitLevel.TWO:
                break;
            case InitLevel.THREE:
                // Because the target equals the current position, isAtSeekPos is true and the
                // actor starts idle. initPathing then creates the path and forces a calculation on
                // the first update.
                seekPos = myTransform.position;
                initPathing();
                break;
        }
    }
    public override void onUpdate()
    {
        if (!doMovement)
            return;
        updatePath();
    }
    public override void onFrame()
    {
        if (!doMovement)
            return;
        // The direction is cleared every frame, so updateMoveDir sets a fresh one. Dead or arrived
        // actors move with a zero direction.
        m_actor.moveDir = Vector3.zero;
        if(m_actor.isDead())
        {
            m_actor.moveStateBase = Actor.MoveState.IDLE;
            m_actor.doMovement();
            return;   
        }
        if(!this.isAtSeekPos())
        {
            // Without a path, the actor heads straight for seekPos.
            if(!pathFound)
            {
                m_actor.updateMoveDir(seekPos);
            }
            else
            {
                // Skips every corner already within 0.5 units horizontally, possibly several in
                // one frame. The loop stops when nextPathPos runs out of corners, which leaves
                // nextPos equal to seekPos.
                while(this.isAtNextPathPos())
                {
                    if (!this.nextPathPos())
                        break;
                }
                m_actor.updateMoveDir(nextPos);
            }
        }
        else
        {
            // On arrival the base move state is chosen from the actor's hibernate flag.
            if (m_actor.hibernate)
                m_actor.moveStateBase = Actor.MoveState.HIBERNATE;
            else
                m_actor.moveStateBase = Actor.MoveState.IDLE;
        }
        
        m_actor.doMovement();
    }
    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.white;
        Gizmos.DrawWireSphere(seekPos, 0.5f);
        if(path!=null)
        {
            for(int i=0;i<path.corners.Length-1;i++)
            {
                Gizmos.DrawLine(path.corners[i], path.corners[i+1]);
            }
        }
    }
}
