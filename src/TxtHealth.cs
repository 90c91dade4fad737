/*
 * Writes "Health  current / max" for the player, refreshed only when the element is shown.
 */
using UnityEngine;

public class TxtHealth : SimpleEventHandler
{
	public override void onShowElement(SimpleGUIElement elem)
	{
		elem.getTextElement().setText("Health  " + GameActorPlayer.instance.currentHealth + " / " + GameActorPlayer.instance.getMaxHealth());
	}
}
