/*
 * Fills with the player's heat as a truncated percentage of GameActor.MAX_HEAT, or 0 when there is
 * no player.
 */
using UnityEngine;

public class StatusBarHeat : StatusBar
{
	void Start ()
	{
		init();
	}
	
	public override int getPercent()
	{
		if (GameActorPlayer.instance != null)
		{
			return (int)(((float)GameActorPlayer.instance.currentHeat / (float)GameActor.MAX_HEAT) * 100);
		}
		
		return 0;
	}
}
