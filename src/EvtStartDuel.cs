using UnityEngine;
using System.Collections.Generic;

public class EvtStartDuel : CutSceneEvent {
	public LootChest chest;
	
	public static EvtStartDuel create(LootChest chest) {
		EvtStartDuel evt = (EvtStartDuel)ScriptableObject.CreateInstance(typeof(EvtStartDuel));
		evt.chest = chest;
		return evt;
	}
	
	public override void onActivate (CutScene cs) {
		// remove all items from inventory and put them in a chest
		List<ItemInstance> items = GameActorPlayer.instance.inventory.getAllItems();
		chest.addContents(items);
		GameActorPlayer.instance.inventory.clearItems();
		
		// give player low level item for them to fight with
		ItemInstance item = GameActorPlayer.instance.inventory.addItemInstance(ItemDefMgr.getItemDef("ElvenDagger"));
		GameActorPlayer.instance.inventory.equip(item, Inventory.EquipSlot.PRIMARY);
		
		GameActorPlayer.instance.recordAttackTime();
		
		setComplete();
	}
}
