/*
 * Each time the element is shown, its text is set to the configured attribute's display name.
 */
using UnityEngine;

public class TxtAttributeDesc : SimpleEventHandler
{
	public Attribute.AttributeId attId;
	
	public override void onShowElement(SimpleGUIElement elem)
	{
		elem.getTextElement().setText(Attribute.attInfo[attId].name);
	}
}
