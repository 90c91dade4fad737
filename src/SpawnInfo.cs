/*
 * One saved spawn record: the actor's ID and its prefab index in spawns.
 */
using UnityEngine;

public class SpawnInfo
{
	public string id;
	public int spawnIndex;
}
