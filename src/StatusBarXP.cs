/*
 * Uses the player's xp, cast to int, directly as the percent; the base class clamps it to 0–100.
 */
using UnityEngine;

public class StatusBarXP : StatusBar
{
	protected int tmp = 1;
	protected int mod = 1;

	void Start ()
	{
		init();
	}
	
	public override int getPercent()
	{
		return ((int)GameActorPlayer.instance.xp);
	}
}
