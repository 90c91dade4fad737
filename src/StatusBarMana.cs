/*
 * Fills with the player's mana as a truncated percentage of max mana, or 0 when there is no player
 * instance.
 */
using UnityEngine;

public class StatusBarMana : StatusBar
{
	void Start ()
	{
		init();
	}
	
	public override int getPercent()
	{
		if (GameActorPlayer.instance != null)
		{
			return (int)(((float)GameActorPlayer.instance.currentMana / (float)GameActorPlayer.instance.getMaxMana()) * 100);
		}
		
		return 0;
	}
}
