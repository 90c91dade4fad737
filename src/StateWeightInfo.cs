/*
 * One weighted option of an NPC's combat choice: a state, its weight, and the minimum time that
 * must pass after the state was last entered before it may be chosen again.
 */
using UnityEngine;

public class StateWeightInfo
{
	public ActorState.StateId stateId;
	public float weight;
	public float minStateInterval = 0f;

	public StateWeightInfo(ActorState.StateId stateId, float weight)
	{
		this.stateId = stateId;
		this.weight = weight;
	}

	public bool verifyInterval(float timeLastEnter)
	{
		return (Time.time - timeLastEnter) >= minStateInterval;
	}
}
