/*
 * Fills with the player's health as a truncated percentage of max health, e.g. 37 / 50 gives 74,
 * or 0 when there is no player.
 */
using UnityEngine;

public class StatusBarHealth : StatusBar
{
	void Start ()
	{
		init();
	}
	
	public override int getPercent()
	{
		if (GameActorPlayer.instance != null)
		{
			return (int)(((float)GameActorPlayer.instance.currentHealth / (float)GameActorPlayer.instance.getMaxHealth()) * 100);
		}
		
		return 0;
	}
}
