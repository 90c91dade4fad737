using UnityEngine;

/// <summary>
/// Adds a custom PATROL state with the configured route to the NPC.
/// </summary>
public class SpawnInitPatrol : SpawnInitializer
{
	public ActorStateDataPatrol patrol;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.white;

		// For n route points, n-1 lines are drawn between consecutive points.
		for(int i=0; i<patrol.tRoutePoints.Length-1; i++) {
			Gizmos.DrawLine(patrol.tRoutePoints[i].transform.position,patrol.tRoutePoints[i+1].transform.position);
		}
	}
	
	public override void onSpawn(GameActorNpc actorNpc)
	{
		actorNpc.getStateMgr().listCustomStateData.Add(new CustomStateData(ActorState.StateId.PATROL,patrol));
	}
}
