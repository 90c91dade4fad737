using UnityEngine;

/// <summary>
/// Gives the spawned NPC's state manager a new array holding the same attack-position transforms.
/// </summary>
public class SpawnInitAttackPositions : SpawnInitializer
{
	public Transform[] tPos;
	
	// Use this for initialization
	void Start () 
	{
	
	}

	
	public override void onSpawn(GameActorNpc actorNpc)
	{
		// The NPC's state manager must be an ActorKavanaughStateMgr, or this cast throws.
		ActorKavanaughStateMgr stateMgr = (ActorKavanaughStateMgr) actorNpc.getStateMgr();
		
		stateMgr.tAttackPositions = new Transform[tPos.Length];
		
		for(int i=0; i<tPos.Length; i++) {
			stateMgr.tAttackPositions[i] = tPos[i];
		}
	}
}
