/*
 * A saved world item that is picked up once. Awake puts a non-kinematic rigidbody to sleep and
 * checks the item id; an invalid id returns before the ID, the registration and the condition set
 * are set up. At init level THREE the saved looted flag is restored, and the object is deactivated
 * if it was looted or its conditions are unmet. While the player is within hilightRange, a pooled
 * highlight is shown. Furniture asks for confirmation; other items are taken directly.
 */
using UnityEngine;

public class LootWorld : GameBehaviourPersistent 
{
	public static string PROP_IS_LOOTED = "isLooted";
	
	public string itemId = string.Empty;
	public float hilightRange = 5;
	public bool resetOnSceneChange = false;
	public ConditionDef[] activeConditions;
	
	protected bool isLooted = false;
	protected GameObject objHilight;
	protected ConditionalDataDef condDataDef;
	
	protected bool showHilight
	{
		// The property is write-only. Each branch checks objHilight, so setting the same value
		// every update neither retrieves nor returns a second pooled object.
		set {
			if (value) {
				if (objHilight == null) {
					// need to create it, use pool mgr
					objHilight = ObjectPoolMgr.instance.retrieveAutoObject("particles/hilight");
					objHilight.transform.position = this.transform.position;
				}
			}
			else {
				// if exists, return it
				if (objHilight != null) { 
					ObjectPoolMgr.instance.returnObject(objHilight);
					objHilight = null;
				}
			}
		}
	}

	void Awake() 
	{	
		if (GameMgr.instance == null) {
			return;
		}
		
		if (GetComponent<Rigidbody>() != null && !GetComponent<Rigidbody>().isKinematic) {
			GetComponent<Rigidbody>().Sleep();
		}
		
		// validate
		if (ItemDefMgr.getItemDef(itemId) == null) {
			Debug.LogError("Invalid loot world item id: " + itemId);
			return;
		}
		
		ID = generateID();
		GameMgr.registerGameBehaviour(this, 0.5f);
		
		// for debug
		this.gameObject.name = ItemDefMgr.getItemDef(itemId).name;
		
		condDataDef = new ConditionalDataDef();
		for (int i=0; i<activeConditions.Length; ++i) {
			if (activeConditions[i] != null) {
				condDataDef.addCondition(activeConditions[i]);
			}
		}
	}
	
	public override void onGameInit(InitLevel level)
	{
		if (level == InitLevel.THREE)
		{
			restoreState();
		}		
	}
	
	public override void onUpdate()
	{
		// A range of zero or less turns off highlight handling entirely.
		if (hilightRange <= 0) {
			return;
		}
		
		if (CutScene.cutSceneIsRunning) {
			showHilight = false;
		}
		else if (Vector3.Distance(this.transform.position, GameActorPlayer.instance.myTransform.position) < hilightRange) {
			showHilight = true;
		}
		else {
			showHilight = false;
		}
	}
	
	protected void restoreState()
	{
		DataTable dt = getDataTable();
		isLooted = dt.getBool(PROP_IS_LOOTED);
		if (isLooted) {
			GameUtil.setActiveState(this.gameObject, false);
			showHilight = false;
		}
		else if (!condDataDef.isConditionsMet()) {
			GameUtil.setActiveState(this.gameObject, false);
			showHilight = false;
		}
	}
	
	public override void onSceneChange()
	{
		if (resetOnSceneChange) {
			DataTable dt = getDataTable();
			// Clearing drops the stored looted flag along with everything else in the table.
			dt.persistent = false;	// don't persist this table at all
			dt.clear();
		}
	}
	
	public override void onGameSave()
	{
		DataTable dt = getDataTable();
		dt.setBool(PROP_IS_LOOTED, isLooted);
	}
	
	// loot objects in the world
	public void onActivate()
	{
		if (isLooted) {
			return;
		}
		
		if (!condDataDef.isConditionsMet()) {
			return;
		}
	
		string message = string.Empty;
		bool needsConfirm = false;
		
		// if it's a furniture placer ask if they are sure
		ItemDef def = ItemDefMgr.getItemDef(itemId);
		if (def == null) {
			return;
		}
		if (def.type == ItemDef.ItemType.FURNITURE) {
			needsConfirm = true;
			message = "Pick up this item?";
		}
		
		if (needsConfirm) {
			// For furniture the item is not taken here. The dialog receives this object and the
			// confirm label.
			GuiConfirmDialog.instance.showConfirmDialog(GuiInventoryLoot.instance, false, message, this, "ConfirmLootWorld", "Cancel", 1f);
		}
		else {
			takeItem();
		}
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
		
		ItemInstance inIn = GameActorPlayer.instance.inventory.addItemInstance(ItemDefMgr.getItemDef(itemId));
		
		GameEventLog.instance.onGameEvent ("Item: " + ItemDefMgr.getItemDef(itemId).name);
		
		isLooted = true;
		// The object is deactivated rather than destroyed, so this component and its isLooted
		// value remain available for saving.
		GameUtil.setActiveState(this.gameObject, false);
		showHilight = false;
	}
}
