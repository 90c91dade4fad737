/*
 * Replaces frame steering for flying actors. While isFlying, the actor ignores the nav path, turns
 * smoothly toward seekPos and climbs or sinks toward its height. Otherwise it uses the ground
 * behaviour of ActorControllerDefault. A dead flyer gets a downward moveDir with zero vertical
 * speed.
 */
using UnityEngine;

public class ActorControllerFlyer : ActorControllerDefault
{
    public float speedAscend = 4.0f;
    public float speedDescend = -4.0f;

    public override void onFrame()
    {
        if (!doMovement)
            return;
        
        m_actor.moveDir = Vector3.zero;
        if (m_actor.isDead())
        {
            m_actor.moveStateBase = Actor.MoveState.IDLE;
            m_actor.moveDir = -Vector3.up;
            m_actor.moveY = 0;
            m_actor.doMovement();
            return;
        }
        
        if(m_actor.isFlying)
        {
            m_actor.updateMoveDir(seekPos);
            // LookRotation needs a non-zero direction, so rotation is skipped when the actor sits
            // exactly on seekPos. The Slerp factor of Time.deltaTime turns the actor a fraction of
            // the remaining angle each frame.
            if ((seekPos - m_actor.myTransform.position) != Vector3.zero)
            {
                myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation((seekPos - m_actor.myTransform.position).normalized, Vector3.up), Time.deltaTime);
            }
            // Forward motion follows the facing, not the target direction, so the actor arcs
            // toward the target while it turns.
            m_actor.moveDir = m_actor.myTransform.forward * m_actor.speed;
            // Vertical speed is the y part of the unit direction to the target times speedAscend.
            // A target straight below gives -1 × 4 = -4, and a target level with the actor gives
            // 0.
            m_actor.moveY = (seekPos - m_actor.myTransform.position).normalized.y * speedAscend;
        }
        else
        {
            // Returns at once because base.onFrame already calls doMovement.
            base.onFrame();
            return;
        }

        m_actor.doMovement();
    }
    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.white;
        Gizmos.DrawWireSphere(seekPos, 0.5f);
        if (path != null)
        {
            Debug.Log("path length drawn: " + path.corners.Length);
            for (int i = 0; i < path.corners.Length - 1; i++)
            {
                Gizmos.DrawLine(path.corners[i], path.corners[i + 1]);
            }
        }
    }
}
