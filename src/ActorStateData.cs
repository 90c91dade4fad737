/*
 * Base of the data a state of an ActorStateMgr can carry (ActorStateDataSimple, ActorStateDataPatrol).
 */
[System.Serializable]
public class ActorStateData
{
}
