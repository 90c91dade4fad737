/*
 * Each frame while its text is visible, writes the current weapon's ammo, energy or name to a
 * SimpleText. When riding, it reads the vehicle's melee weapon, the inventory ammo for its first
 * vehicle weapon, or the vehicle's energy. On foot it checks energy, ammo, stacked and melee
 * weapons, in that order. lastValue caches the shown number so most branches rewrite the text only
 * when the value changes; for energy weapons it instead moves one step per frame toward the real
 * value.
 */
using UnityEngine;

public class GuiAmmoStatus : GameBehaviour
{
	public bool showWeaponName;

	protected SimpleText txt;

	protected int scratch;

	/// <summary>
	/// A value of -1 never matches a count of zero or more, so the first such count is drawn.
	/// </summary>
	protected int lastValue = -1;

	private string valText = string.Empty;

	private void Awake()
	{
		GameMgr.registerGameBehaviour(this);
		this.updateFrame = true;
		this.txt = base.GetComponent<SimpleText>();
	}

	public override void onFrame()
	{
		// No work is done while the text is hidden; callers can force an immediate refresh with
		// updateStatus(true).
		if (!this.txt.isEnabled)
		{
			return;
		}
		this.updateStatus(false);
	}

	public void updateStatus(bool instant)
	{
		if (this.txt == null)
		{
			return;
		}
		if (instant)
		{
			// Resetting to -1 makes the next comparison differ, so the text is redrawn at once.
			this.lastValue = -1;
		}
		if (GameActorPlayer.instance.isRiding)
		{
			if (GameActorPlayer.instance.getEffectRidable().hasWeapons())
			{
				if (GameActorPlayer.instance.getEffectRidable().getRidableModel().useMelee)
				{
					if (this.showWeaponName)
					{
						this.txt.setText(GameActorPlayer.instance.getEffectRidable().getRidableModel().meleeWeapon.getItemDefWeapon().name);
					}
					else
					{
						this.txt.setText(GameActorPlayer.instance.getEffectRidable().getRidableModel().meleeWeapon.getItemDefWeapon().name);
					}
				}
				else
				{
					// Only the first vehicle weapon is read, and its def decides between inventory
					// ammo and vehicle energy.
					ItemDefWeapon itemDefWeapon = (ItemDefWeapon)ItemDefMgr.getItemDef(GameActorPlayer.instance.getEffectRidable().getRidableModel().vehicleWeapons[0].itemId);
					if (itemDefWeapon.isAmmoWeapon())
					{
						this.scratch = GameActorPlayer.instance.inventory.getTotalQuantity(itemDefWeapon.ammoItem);
						if (this.scratch != this.lastValue)
						{
							this.lastValue = this.scratch;
							if (this.showWeaponName)
							{
								this.txt.setText(itemDefWeapon.name + "\n" + this.lastValue);
							}
							else
							{
								this.txt.setText(string.Empty + this.lastValue);
							}
						}
					}
					else
					{
						this.scratch = GameActorPlayer.instance.getEffectRidable().getRidableModel().currentVehicleEnergy;
						if (this.scratch != this.lastValue)
						{
							this.lastValue = this.scratch;
							if (this.showWeaponName)
							{
								this.txt.setText(itemDefWeapon.name + "\n" + this.lastValue + "%");
							}
							else
							{
								this.txt.setText(string.Empty + this.lastValue + "%");
							}
						}
					}
				}
			}
			else
			{
				this.txt.setText(string.Empty);
			}
		}
		else if (GameActorPlayer.instance.hasEnergyWeaponEquipped())
		{
			this.scratch = GameActorPlayer.instance.getCurrentWeaponEnergy();
			// While reloading, the text shows "Charging" instead of a number.
			if (GameActorPlayer.instance.combatState == GameActor.CombatState.GUN_RELOAD)
			{
				this.txt.setText("Charging");
			}
			else if (this.scratch < 0)
			{
				this.lastValue = this.scratch;
				this.txt.setText(string.Empty);
			}
			else
			{
				if (instant)
				{
					this.lastValue = this.scratch;
				}
				else if (this.scratch > this.lastValue)
				{
					this.lastValue++;
				}
				else if (this.scratch < this.lastValue)
				{
					this.lastValue--;
				}
				// The Recharge check uses the real energy, not the animated value. Otherwise the
				// text pairs the percentage with the PowerCell count, for example "41% (3)".
				if (this.scratch == 0)
				{
					this.valText = "(Recharge)";
				}
				else
				{
					this.valText = string.Concat(new object[]
					{
						this.lastValue,
						"% (",
						GameActorPlayer.instance.inventory.getTotalQuantity("PowerCell"),
						")"
					});
				}
				if (this.showWeaponName)
				{
					this.txt.setText(GameActorPlayer.instance.currentWeapon.getItemDefWeapon().name + "\n" + this.valText);
				}
				else
				{
					this.txt.setText(this.valText);
				}
			}
		}
		else if (GameActorPlayer.instance.hasAmmoWeaponEquipped())
		{
			this.scratch = GameActorPlayer.instance.getCurrentWeaponAmmoCount();
			if (this.scratch != this.lastValue)
			{
				this.lastValue = this.scratch;
				if (this.showWeaponName)
				{
					this.txt.setText(GameActorPlayer.instance.currentWeapon.getItemDefWeapon().name + "\n" + this.lastValue);
				}
				else
				{
					this.txt.setText(string.Empty + this.lastValue);
				}
			}
		}
		else if (GameActorPlayer.instance.hasStackedWeaponEquipped())
		{
			// Stacked weapons show the equipped item's own quantity rather than a separate ammo
			// count.
			this.scratch = GameActorPlayer.instance.inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY).currentQuantity;
			if (this.scratch != this.lastValue)
			{
				this.lastValue = this.scratch;
				if (this.showWeaponName)
				{
					this.txt.setText(GameActorPlayer.instance.currentWeapon.getItemDefWeapon().name + "\n" + this.lastValue);
				}
				else
				{
					this.txt.setText(string.Empty + this.lastValue);
				}
			}
		}
		else if (GameActorPlayer.instance.hasMeleeWeaponEquipped())
		{
			// lastValue is reset so that switching to a counted weapon redraws its number.
			this.lastValue = -1;
			this.txt.setText(GameActorPlayer.instance.currentWeapon.getItemDefWeapon().name);
		}
		else
		{
			this.txt.setText(string.Empty);
		}
	}
}
