/*
 * Shows the ridden vehicle's fuel percentage each frame while the player rides during unpaused
 * play, and turns the element into a Refuel button once fuel runs out. Pressing it at 1% or less
 * spends a FuelCell from inventory to fill the tank to 100. It also plays a sound, spawns an
 * optional pooled effect on the player and logs the remaining cells.
 */
using UnityEngine;

public class FuelStatus : SimpleEventHandler
{
	private bool showFuel;

	private SimpleGUIElement elemFuel;

	private int scratchFuel;

	private void Start()
	{
		this.elemFuel = base.GetComponent<SimpleGUIElement>();
	}

	private void Update()
	{
		this.showFuel = false;
		// The element is hidden during cut scenes, outside PLAY state and while paused, even when
		// the player is riding.
		if (GameActorPlayer.instance.isRiding && !CutScene.cutSceneIsRunning && MyGameMgr.globalState == MyGameMgr.GlobalState.PLAY && !MyGameMgr.getInstance().isGamePaused())
		{
			this.showFuel = true;
		}
		if (this.showFuel)
		{
			if (!this.elemFuel.isEnabled)
			{
				this.elemFuel.show(true);
			}
			// Fuel is truncated, so 37.8 shows "Fuel: 37%", and anything below 1 becomes 0 and
			// shows Refuel.
			this.scratchFuel = (int)GameActorPlayer.instance.getEffectRidable().getRidableModel().currentVehicleFuel;
			if (this.scratchFuel > 0)
			{
				this.elemFuel.getTextElement().showControllerLabel = false;
				this.elemFuel.setLabelText("Fuel: " + this.scratchFuel + "%");
			}
			else
			{
				this.elemFuel.getTextElement().showControllerLabel = true;
				this.elemFuel.setLabelText("Refuel");
			}
		}
		else if (this.elemFuel.isEnabled)
		{
			this.elemFuel.hide(true);
		}
	}

	public override void onEvent(SimpleGUIElement elem)
	{
		if (elem == this.elemFuel)
		{
			// Refuelling is refused above 1% fuel.
			if (GameActorPlayer.instance.getEffectRidable().getRidableModel().currentVehicleFuel > 1f)
			{
				return;
			}
			ItemInstance itemInstance = GameActorPlayer.instance.inventory.findItembyId("FuelCell");
			if (itemInstance == null)
			{
				MyGameMgr.getInstance().showMessage("You need a Fuel Cell");
				return;
			}
			GameActorPlayer.instance.inventory.consumeItemInstance(itemInstance);
			GameActorPlayer.instance.getEffectRidable().getRidableModel().currentVehicleFuel = 100f;
			base.GetComponent<AudioSource>().Play();
			if (GameActorPlayer.instance.getEffectRidable().getRidableModel().prefabFuelUp != null)
			{
				GameObject gameObject = ObjectPoolMgr.instance.retrieveAutoObject(GameActorPlayer.instance.getEffectRidable().getRidableModel().prefabFuelUp);
				gameObject.transform.position = GameActorPlayer.instance.getModel().transform.position;
				// Parenting the effect to the player's transform makes it move with the player.
				gameObject.transform.parent = GameActorPlayer.instance.myTransform;
				ObjectPoolMgr.instance.returnObjectSaveParent(gameObject, 2f, 1f);
			}
			int totalQuantity = GameActorPlayer.instance.inventory.getTotalQuantity("FuelCell");
			GameEventLog.instance.onGameEvent("Fuel Cells Remaining: " + totalQuantity);
		}
	}

	public override void onShowElement(SimpleGUIElement elem)
	{
	}
}
