/*
 * A combo of AnimGroups (e.g. ChainSword): each getNextAnim takes the next group's animation, so
 * repeated attacks step through the combo; after the last group, or when no attack came for
 * chainResetTime seconds, the combo starts again from its first group. reset restarts it at once,
 * stopChain also blends out the animation the chain played last.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimGroupChain
{
	public string name;
	public List<AnimGroup> groups = new List<AnimGroup>();

	protected float chainResetTime = 1f;
	protected int nextIndex = 0;
	protected float timeLastAnim = -999f;
	protected AnimConfig lastAnim = null;

	public AnimGroupChain(string name) {
		this.name = name;
	}

	public void setChainResetTime(float t) {
		chainResetTime = t;
	}

	public void addAnimGroup(AnimGroup grp) {
		groups.Add(grp);
	}

	public AnimConfig getNextAnim() {
		if (Time.time - timeLastAnim > chainResetTime || nextIndex >= groups.Count) {
			nextIndex = 0;
		}
		timeLastAnim = Time.time;
		lastAnim = groups[nextIndex++].getNextAnim();
		return lastAnim;
	}

	public void reset() {
		nextIndex = 0;
	}

	public void stopChain(Animation anim) {
		reset();
		if (lastAnim != null && anim != null) {
			anim.Blend(lastAnim.name, 0f);
		}
	}
}
