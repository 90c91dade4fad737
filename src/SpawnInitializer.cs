/*
 * Base hook that SpawnNpc calls on a new actor; this default does nothing.
 */
using UnityEngine;

public class SpawnInitializer : MonoBehaviour
{
	public virtual void onSpawn(GameActorNpc actorNpc)
	{
		
	}
}
