/*
 * Each late update, hides the button while it is enabled and the static player instance says magic
 * should not be shown; a press itself does nothing.
 */
using UnityEngine;

public class BtnMagic : SimpleEventHandler
{
	public GameActorPlayer actorPlayer;
	protected SimplePushButton myButton;

	void Awake()
	{
		myButton = this.GetComponent<SimplePushButton>();
	}
	
	public override void onEvent(SimpleGUIElement elem)
	{
	}

	void LateUpdate()
	{
		if (myButton.isEnabled && !GameActorPlayer.instance.shouldShowMagicButton())
		{
			myButton.hide(false);
		}
	}
}
