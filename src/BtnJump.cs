/*
 * Sends the element's elemData1, elemData2, elemInt and elemFloat to the player's action handler
 * when the button is activated or released. Both states pass the same arguments, and other states
 * are ignored.
 */
using UnityEngine;

public class BtnJump : SimpleEventHandler
{
	public GameActorPlayer actorPlayer;
	protected SimplePushButton myButton;
	
	void Awake()
	{
		// With no player assigned, it takes the one on the object named Player, which must exist
		// at wake.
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
		if (myButton.btnState == SimpleButton.ButtonState.BTN_ACTIVATED)
		{
			actorPlayer.onAction(elem.elemData1, elem.elemData2, elem.elemInt, elem.elemFloat);
		}
		else if (myButton.btnState == SimpleButton.ButtonState.BTN_RELEASED)
		{
			actorPlayer.onAction(elem.elemData1, elem.elemData2, elem.elemInt, elem.elemFloat);
		}
	}
}
