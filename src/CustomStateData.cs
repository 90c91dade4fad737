/*
 * A state id with data of any kind (e.g. a patrol route), queued on an ActorStateMgr by a spawn
 * initializer and applied when the manager sets up its states.
 */
public class CustomStateData
{
	public ActorState.StateId id;
	public ActorStateData data;

	public CustomStateData(ActorState.StateId id, ActorStateData data)
	{
		this.id = id;
		this.data = data;
	}
}
