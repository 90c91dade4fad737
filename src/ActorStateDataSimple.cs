/*
 * General-purpose state data, set in the inspector (BasicStateData, cut-scene events) or by code:
 * a string, a float, an int, a flag and a component whose meaning depends on the state, e.g. for
 * JOURNEY the destination object's name, the move speed scale, the maximum distance from the
 * player, whether to keep moving during cut-scenes and a fallback destination transform; for WORK
 * the facing angle; for FREEZE the duration.
 */
using UnityEngine;

[System.Serializable]
public class ActorStateDataSimple : ActorStateData
{
	public string sData;
	public float fData;
	public int nData;
	public bool bData;
	public Component comp;
}
