/*
 * The weighted options of an NPC's combat choice. generate() picks one at random, each with a
 * chance proportional to its weight; options with no weight are never picked, and with no weight
 * at all it gives null.
 */
using UnityEngine;
using System.Collections.Generic;

public class StateWeightInfoMgr
{
	protected List<StateWeightInfo> listInfo = new List<StateWeightInfo>();
	protected float totalWeight = 0f;

	public void addInfo(StateWeightInfo info)
	{
		listInfo.Add(info);
		if (info.weight > 0f) {
			totalWeight += info.weight;
		}
	}

	public StateWeightInfo generate()
	{
		if (totalWeight <= 0f) {
			return null;
		}
		float r = Random.Range(0f, totalWeight);
		StateWeightInfo last = null;
		foreach (StateWeightInfo info in listInfo) {
			if (info.weight <= 0f) {
				continue;
			}
			if (r < info.weight) {
				return info;
			}
			r -= info.weight;
			last = info;
		}
		return last;
	}
}
