using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Transfers the contents of a LootChest into the player's inventory,
/// or, when reversed, moves all of the player's items into the chest.
/// </summary>
public class EvtTransferChestContents : CutSceneEvent {
	protected LootChest chest;
	protected bool reverseTransfer;
	
	public static EvtTransferChestContents create(LootChest chest, bool reverseTransfer) {
		EvtTransferChestContents evt = (EvtTransferChestContents)ScriptableObject.CreateInstance(typeof(EvtTransferChestContents));
		evt.chest = chest;
		evt.reverseTransfer = reverseTransfer;
		return evt;
	}
	
	public override void onActivate (CutScene cs) {
		if (reverseTransfer) {
			List<ItemInstance> items = GameActorPlayer.instance.inventory.getAllItems();
			chest.addContents(items);
			GameActorPlayer.instance.inventory.clearItems();
		} else {
			chest.transferContents(GameActorPlayer.instance.inventory);
		}
		
		setComplete();
	}
}
