/*
 * Each time the element is shown, its text is set to the player's integer value of attId.
 */
using UnityEngine;

public class TxtAttributeValue : SimpleEventHandler
{
	public Attribute.AttributeId attId;
	
	public override void onShowElement(SimpleGUIElement elem)
	{
		elem.getTextElement().setText((GameActorPlayer.instance.attMgr.getAttributeValueInt(attId)).ToString());
	}
}
