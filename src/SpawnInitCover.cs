using UnityEngine;

/// <summary>
/// Gives gun enemies cover points and a cover interval. NPCs without an ActorGunEnemyStateMgr are
/// left unchanged.
/// </summary>
public class SpawnInitCover : SpawnInitializer
{
	public Transform[] coverPositions;
	public float coverInterval=3;
	
	// Use this for initialization
	void Start () 
	{
	
	}

	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.white;
		
		for(int i=0; i<coverPositions.Length; i++) {
			Gizmos.DrawWireSphere(coverPositions[i].transform.position,0.6f);
		}
	}
	
	public override void onSpawn(GameActorNpc actorNpc)
	{
		ActorGunEnemyStateMgr gunStateMgr = actorNpc.GetComponent<ActorGunEnemyStateMgr>();
		
		if(gunStateMgr!=null) {
			gunStateMgr.coverInterval = coverInterval;
			// The array itself is assigned, not copied, so the spawner and the NPC share it.
			gunStateMgr.tCover = coverPositions;
		}
	}
}
