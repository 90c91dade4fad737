/*
 * One state of an ActorStateMgr (guard, roam, lunge, dead, ...). It names the coroutine on the state
 * manager that runs the state, holds the state's optional data (ActorStateDataSimple, patrol route,
 * ...), and records when the state was last entered so that weighted combat choices can keep a
 * minimum interval between repeats. The manager calls onEnter/onLeave around the routine and passes
 * on movement collisions; subclasses (roam, work, freeze, shoot gun) act on them.
 * The state ids (StateId) are declared in GameBehaviour so the managers can name them bare too.
 */
using UnityEngine;

public class ActorState : GameBehaviour
{
	protected string routineName;
	protected ActorStateData stateData;
	protected ActorStateMgr stateMgr;
	public float timeLastEnter = -9999f;

	public ActorState(string routineName)
	{
		this.routineName = routineName;
	}

	public string getRoutineName()
	{
		return routineName;
	}

	public ActorStateData getStateData()
	{
		return stateData;
	}

	public void setStateData(ActorStateData data)
	{
		stateData = data;
	}

	public virtual void onEnter(ActorStateMgr mgr)
	{
		stateMgr = mgr;
	}

	public virtual void onLeave(ActorStateMgr mgr)
	{
	}

	public virtual void onMovementCollide(ControllerColliderHit hit)
	{
	}
}
