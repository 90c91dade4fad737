/*
 * Creates an EvtAddItem from the gold, item id, quantity (default 1), auto-equip and message
 * fields.
 */
using UnityEngine;

[AddComponentMenu ("CutScenes/EventAddItem")]
public class EventAddItem : CutSceneEventSimple {
	
	public int giveGold;
	public string itemId;
	public bool autoEquip;
	public int quantity = 1;
	public bool showMessage = true;

	public override CutSceneEvent createEvent() {
		
		
		return EvtAddItem.create(giveGold, itemId, quantity, autoEquip, showMessage);
	}
}
