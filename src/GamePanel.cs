/*
 * In-game control panel that, each time its container is about to show, displays the attack button
 * only when the primary equipped item is a weapon.
 */
using UnityEngine;

public class GamePanel : MonoBehaviour, ContainerListener
{
	public SimpleGUIElement elemAttack;

	public SimpleGUIElement elemJump;

	public SimpleGUIElement elemMagic;

	private SimpleGUIContainer myContainer;

	private void Start()
	{
		// Registering as the container listener makes preShowContents run before the panel shows.
		this.myContainer = (SimpleGUIContainer)base.GetComponent(typeof(SimpleGUIContainer));
		if (this.myContainer != null)
		{
			this.myContainer.setContainerListener(this);
		}
	}

	public void preShowContents(SimpleGUIContainer container)
	{
		// Having no item and having a non-weapon item both hide the attack button.
		ItemInstance equippedItem = GameActorPlayer.instance.inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);
		if (equippedItem != null)
		{
			if (equippedItem.def.isWeapon())
			{
				this.elemAttack.show(true);
			}
			else
			{
				this.elemAttack.hide(false);
			}
		}
		else
		{
			this.elemAttack.hide(false);
		}
	}

	public void preHideContents(SimpleGUIContainer container)
	{
	}

	public void selectionChanged(SimpleGUIContainer container)
	{
	}

	public void postShowContents(SimpleGUIContainer container)
	{
	}
}
