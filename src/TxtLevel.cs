/*
 * Writes "Level " plus the player's level each time the element is shown.
 */
using UnityEngine;

public class TxtLevel : SimpleEventHandler
{
	public override void onShowElement(SimpleGUIElement elem)
	{
		elem.getTextElement().setText("Level " + GameActorPlayer.instance.level);
	}
}
