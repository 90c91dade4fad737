/*
 * Shows the player's mana as "Energy  current / max" whenever the element is shown.
 */
using UnityEngine;

public class TxtMana : SimpleEventHandler
{
	public override void onShowElement(SimpleGUIElement elem)
	{
		elem.getTextElement().setText("Energy  " + GameActorPlayer.instance.currentMana + " / " + GameActorPlayer.instance.getMaxMana());
	}
}
