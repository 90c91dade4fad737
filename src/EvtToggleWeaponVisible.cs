/*
 * Cutscene event that finds an actor by GameObject name and hides or shows its equipped primary
 * weapon by changing the layers of the weapon hierarchy. It completes whether or not the actor was
 * found.
 */
using UnityEngine;

/// <summary>
/// shows or hides the primary weapon of a named actor
/// </summary>
public class EvtToggleWeaponVisible : CutSceneEvent {
	protected string actorName;
	protected bool showWeapon;
	
	public static EvtToggleWeaponVisible create(string actorName, bool showWeapon) {
		EvtToggleWeaponVisible evt = (EvtToggleWeaponVisible)ScriptableObject.CreateInstance(typeof(EvtToggleWeaponVisible));
		evt.actorName = actorName;
		evt.showWeapon = showWeapon;
		return evt;
	}
	
	public override void onActivate (CutScene cs) {
		// A missing object or missing GameActor skips the toggle.
		GameObject goActor = GameObject.Find(actorName);
		if (goActor != null) {
			GameActor actor = goActor.GetComponent<GameActor>();
			if (actor != null) {
				toggleWeaponVisible(actor, showWeapon);
			}
		}
		setComplete();
	}
	
	protected void toggleWeaponVisible(GameActor actor, bool isVisible) {
		ItemInstance itemWeaponPri = actor.inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);
		if (itemWeaponPri != null) {
			GameObject objWeap = itemWeaponPri.getPrefab();
			if (objWeap != null) {
				if (isVisible) {
					// Copying the model's layer makes the weapon render wherever the actor's model
					// does.
					GameUtil.setLayerRecursively(objWeap, actor.getModel().gameObject.layer);
				} else {
					GameUtil.setLayerRecursively(objWeap, MyGameMgr.LAYER_HIDDEN);
				}
			}
		}
	}
}
