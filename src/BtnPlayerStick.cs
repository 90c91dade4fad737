/*
 * At start, gives the player the VirtualStick on the same object, defaulting the player to the one
 * on the object named Player.
 */
using UnityEngine;

public class BtnPlayerStick : VirtualStickHandler
{
	public GameActorPlayer actorPlayer;
	
	void Start()
	{
		if (actorPlayer == null)
		{
			// default to player
			GameObject obj = GameObject.Find("Player");
			actorPlayer = (GameActorPlayer)obj.GetComponent<GameActorPlayer>();
		}
		
		VirtualStick stick = (VirtualStick)this.GetComponent(typeof(VirtualStick));
		actorPlayer.setStick(stick);
	}
}
