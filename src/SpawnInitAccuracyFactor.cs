using UnityEngine;

/// <summary>
/// Sets the spawned NPC's accuracyFactor to the value configured on this component.
/// </summary>
public class SpawnInitAccuracyFactor : SpawnInitializer
{
	public float accuracyFactor=1;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	public override void onSpawn (GameActorNpc actorNpc)
	{
		actorNpc.accuracyFactor = accuracyFactor;
	}
}
