/*
 * A named list of AnimConfig variants from the actor model definitions (a move group such as
 * MoveSword, an attack group such as Gun, or one step of an AnimGroupChain). getNextAnim picks a
 * random variant; a group configured as a chain (chainResetTime) steps through its variants in
 * order instead, starting over when no animation was taken for chainResetTime seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimGroup
{
	public string name;
	public List<AnimConfig> listAnimConfig = new List<AnimConfig>();

	protected bool isChain = false;
	protected float chainResetTime = 1f;
	protected int nextIndex = 0;
	protected float timeLastAnim = -999f;

	public AnimGroup(string name) {
		this.name = name;
	}

	public void configAnimChain(float chainResetTime) {
		isChain = true;
		this.chainResetTime = chainResetTime;
	}

	public void configure(GameModel model, int layer, WrapMode wrapMode) {
		foreach (AnimConfig config in listAnimConfig) {
			config.configure(model.getModelAnimation(), layer, wrapMode);
		}
	}

	public AnimConfig getNextAnim() {
		if (!isChain) {
			return listAnimConfig[Random.Range(0, listAnimConfig.Count)];
		}
		if (Time.time - timeLastAnim > chainResetTime || nextIndex >= listAnimConfig.Count) {
			nextIndex = 0;
		}
		timeLastAnim = Time.time;
		return listAnimConfig[nextIndex++];
	}
}
