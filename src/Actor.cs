/*
 * Base of every character in the world (the player and the NPCs through GameActor). It keeps the
 * cached transform and CharacterController the subclasses set in Awake, the locomotion state
 * moveStateBase (each change is reported once through onMoveStateChange, which the subclasses use
 * to set their speed and play transition animations), range and view tests used by the AI state
 * managers, and onAction, through which GUI buttons send actions to the actor. Persistent so that
 * its state is saved under its ID.
 */
using UnityEngine;

public class Actor : GameBehaviourPersistent
{
	public enum MoveState
	{
		NONE,
		IDLE,
		MOVE_FORWARD,
		MOVE_BACK,
		STRAFE_LEFT,
		STRAFE_RIGHT,
		MOVE_IDLE,
		HIBERNATE,
		DEAD
	}

	// view cone used when no threshold is given: within 60 degrees either side of the facing
	protected const float DEFAULT_VIEW_DOT = 0.5f;
	// distance at which a position counts as reached (the same as ActorController.isAtSeekPos)
	protected const float AT_POSITION_RANGE = 0.5f;

	public Transform myTransform;
	protected CharacterController controller;
	protected Vector3 tmpPos;
	protected MoveState m_moveStateBase = MoveState.NONE;

	public MoveState moveStateBase
	{
		get {
			return m_moveStateBase;
		}
		set {
			if (value != m_moveStateBase) {
				MoveState moveStateOld = m_moveStateBase;
				m_moveStateBase = value;
				onMoveStateChange(moveStateOld, value);
			}
		}
	}

	public virtual void onMoveStateChange(MoveState moveStateOld, MoveState moveStateNew)
	{
	}

	public virtual void onAction(string sData1, string sData2, int nData, float fData)
	{
	}

	public CharacterController getCharacterController()
	{
		return controller;
	}

	public bool isInRangePosition(Vector3 pos, float range)
	{
		return (pos - myTransform.position).sqrMagnitude <= range * range;
	}

	public bool isAtPositionIgnoreY(Vector3 pos)
	{
		Vector3 diff = pos - myTransform.position;
		diff.y = 0;
		return diff.magnitude < AT_POSITION_RANGE;
	}

	public bool isPositionInView(Vector3 pos)
	{
		return isPositionInView(pos, DEFAULT_VIEW_DOT);
	}

	// true when the direction to pos (on the ground plane) is within the cone whose cosine is dotThreshold
	public bool isPositionInView(Vector3 pos, float dotThreshold)
	{
		Vector3 dir = pos - myTransform.position;
		dir.y = 0;
		Vector3 forward = myTransform.forward;
		forward.y = 0;
		return Vector3.Dot(forward.normalized, dir.normalized) >= dotThreshold;
	}
}
