/*
 * Resolves the player, defaulting to the object named Player, and caches its push button on wake;
 * it adds no event handling of its own.
 */
using UnityEngine;


public class BtnBlock : SimpleEventHandler 
{
	public GameActorPlayer actorPlayer;
	protected SimplePushButton myButton;
	
	void Awake()
	{
		if (actorPlayer == null)
		{
			// default to player
			GameObject obj = GameObject.Find("Player");
			actorPlayer = (GameActorPlayer)obj.GetComponent<GameActorPlayer>();
		}
		
		myButton = this.GetComponent<SimplePushButton>();
	}
}
