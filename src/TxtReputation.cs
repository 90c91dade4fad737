/*
 * Sets the text to the player's reputation description each time the element is shown.
 */
using UnityEngine;

public class TxtReputation : SimpleEventHandler
{
	public override void onShowElement(SimpleGUIElement elem)
	{
		elem.getTextElement().setText(GameActorPlayer.instance.getReputationDesc());
	}
}
