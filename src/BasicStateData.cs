/*
 * Inspector pair of a state id and its simple data, given to an ActorStateMgr (directly or through
 * SpawnNpc/SpawnArea) and applied when its states are set up.
 */
[System.Serializable]
public class BasicStateData
{
	public ActorState.StateId id;
	public ActorStateDataSimple dataSimple;
}
