/*
 * A single-use pickup. Awake checks the item id and renames the object after the item. Taking it
 * plays either its own AudioSource or the shared take clip, adds quantity copies of the item to
 * the player's inventory, logs one event and destroys the object. Nothing is saved.
 */
using UnityEngine;

public class LootDynamic : MonoBehaviour 
{
	public string itemId = string.Empty;
	public int quantity = 1;
	
	protected bool isLooted = false;
	
	void Awake() 
	{	
		if (GameMgr.instance == null) {
			return;
		}
		
		// validate
		if (ItemDefMgr.getItemDef(itemId) == null) {
			Debug.LogError("Invalid loot world item id: " + itemId);
			return;
		}
		
		// for debug
		this.gameObject.name = ItemDefMgr.getItemDef(itemId).name;
	}
	
	public void onActivate()
	{
		if (isLooted) {
			return;
		}
	
		takeItem ();
	}
	
	public void takeItem()
	{
		if (isLooted) { // safety check
			return;
		}
		
		if (GetComponent<AudioSource>() != null) {
			GetComponent<AudioSource>().Play();
		}
		else {
			SoundPoolMgr.instance.playClip(this.gameObject, MyGameMgr.getInstance().clipTake);
		}
		
		// With an invalid id the sound still plays and the object is still destroyed, but no items
		// are given.
		if (ItemDefMgr.getItemDef(itemId) != null) {
			for (int i=0; i<quantity; ++i)
			{
				ItemInstance inIn = GameActorPlayer.instance.inventory.addItemInstance(ItemDefMgr.getItemDef(itemId));
			}
			
			GameEventLog.instance.onGameEvent ("Item: " + ItemDefMgr.getItemDef(itemId).name + "(" + quantity + ")");
		}
		
		// Destroy takes effect at the end of the frame, so the flag blocks a second take in the
		// same frame.
		isLooted = true;
		GameObject.Destroy(this.gameObject);
	}
}
