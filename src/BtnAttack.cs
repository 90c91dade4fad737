/*
 * Forwards the button state to the player's attack action and hides the button each late update
 * while the player reports it should not be shown.
 */
using UnityEngine;

public class BtnAttack : SimpleEventHandler
{
	public GameActorPlayer actorPlayer;
	protected SimplePushButton myButton;
	
	void Awake()
	{
		// With no player assigned, an object named Player must exist at wake, or the lookup fails.
		if (actorPlayer == null)
		{
			// default to player
			GameObject obj = GameObject.Find("Player");
			actorPlayer = (GameActorPlayer)obj.GetComponent<GameActorPlayer>();
		}

		myButton = this.GetComponent<SimplePushButton>();
	}
	
	public override void onEvent(SimpleGUIElement elem)
	{
		actorPlayer.onActionAttack(myButton.btnState);
	}

	void LateUpdate()
	{
		// Visibility is checked on the static player instance, not actorPlayer.
		if (myButton.isEnabled && !GameActorPlayer.instance.shouldShowAttackButton())
		{
			print("should not show attack button");
			myButton.hide(false);
		}
	}
}
