/*
 * Fills with the player target's health as a truncated percentage of its max health. It reads 100,
 * a full bar, when there is no player or no target.
 */
using UnityEngine;

public class StatusBarTargetHealth : StatusBar
{
	void Start ()
	{
		init();
	}
	
	public override int getPercent()
	{
		if (GameActorPlayer.instance != null && GameActorPlayer.instance.actorTarget != null)
		{
			return (int)(((float)GameActorPlayer.instance.actorTarget.currentHealth / (float)GameActorPlayer.instance.actorTarget.getMaxHealth()) * 100);
		}
		
		return 100;
	}
}
