/*
 * Shows "name: value" for one of the player's attributes. The text element comes from the
 * component fetched in Awake, so refresh can be called from elsewhere without passing an element.
 */
using UnityEngine;

public class TxtAttributeDescAndValue : SimpleEventHandler
{
	public Attribute.AttributeId attId;
	protected SimpleGUIElement elem;
	
	void Awake()
	{
		elem = gameObject.GetComponent<SimpleGUIElement>();
	}
	
	public override void onShowElement(SimpleGUIElement elem)
	{
		refresh();
	}
	
	public void refresh()
	{
		elem.getTextElement().setText(Attribute.attInfo[attId].name + ": " + (GameActorPlayer.instance.attMgr.getAttributeValueInt(attId)));
	}
}
