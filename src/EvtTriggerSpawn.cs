using UnityEngine;

/// <summary>
/// CutScene event that invokes SpawnNpc.checkSpawn() on an array of SpawnNpc objects.
/// </summary>
public class EvtTriggerSpawn : CutSceneEvent {
	public SpawnNpc[] spawns;
	
	public static EvtTriggerSpawn create(SpawnNpc[] spawns) {
		EvtTriggerSpawn evt = (EvtTriggerSpawn)ScriptableObject.CreateInstance(typeof(EvtTriggerSpawn));
		evt.spawns = spawns;
		return evt;
	}
	
	public override void onActivate (CutScene cs) {
		if (spawns != null) {
			for (int i = 0; i < spawns.Length; i++) {
				spawns[i].checkSpawn(true);
			}
		}
		setComplete();
	}
}
