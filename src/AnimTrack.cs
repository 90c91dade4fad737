/*
 * Tracks the player's current attack animation: which AnimConfig it is and when it started.
 */
using UnityEngine;

public class AnimTrack
{
	protected AnimConfig config;
	protected float timeStart = -1f;

	public AnimTrack() {
	}

	public void init(AnimConfig config) {
		this.config = config;
		timeStart = Time.time;
	}
}
