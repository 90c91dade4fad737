/*
 * Each time it is shown, labels its quad with an attribute's name and the player's current integer
 * value for it, joined with SimpleText's spacer at width 20; pressing it does nothing.
 */
using UnityEngine;


[RequireComponent(typeof(SimpleQuad))]	
public class BtnSkillSummary : SimpleEventHandler {
	
	public Attribute.AttributeId attId;

	public override void onEvent(SimpleGUIElement elem) {

	}

	public override void onShowElement(SimpleGUIElement elem) {
		string s = SimpleText.getTextWithSpacer(Attribute.attInfo[attId].name, GameActorPlayer.instance.attMgr.getAttributeValueInt(attId).ToString(), 20);
		elem.setLabelText(s);
	}
}
