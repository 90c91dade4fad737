/*
 * Represents a pickable item placed in the world. Start renames the object after its item
 * definition and registers it with WorldObjectStore, which saves it, and OnDestroy unregisters it.
 * onActivate takes the item directly or, for furniture, opens a confirm dialog whose confirm
 * button reaches onEvent with "ConfirmLootWorld".
 */
using UnityEngine;

public class WorldItem : SimpleEventHandler
{
    public string itemId;
    public int quantity = 1;

    void Awake()
    {
        if (GetComponent<Rigidbody>() != null)
        {
            // Puts the body to rest until something wakes it.
            GetComponent<Rigidbody>().Sleep();
        }
    }

    void Start()
    {
        gameObject.name = ItemDefMgr.getItemDef(itemId).name;

        if (WorldObjectStore.instance != null)
        {
            WorldObjectStore.instance.addWorldItem(this);
        }
    }

    void OnDestroy()
    {
        if (WorldObjectStore.instance != null)
        {
            WorldObjectStore.instance.removeWorldItem(this);
        }
    }

    public override void onEvent(SimpleGUIElement elem)
    {
        if (elem.elemData1 == "ConfirmLootWorld")
        {
            takeItem();
        }
    }

    public void onActivate()
    {
        ItemDef itemDef = ItemDefMgr.getItemDef(itemId);
        string msg = string.Empty;
        bool confirm = false;
        if (itemDef.type == ItemDef.ItemType.FURNITURE)
        {
            confirm = true;
            msg = "Pick up this item?";
        }

        if (confirm)
        {
            GuiConfirmDialog.instance.showConfirmDialog(this, false, msg, this, "ConfirmLootWorld", "Cancel", 1.0f);
        }
        else
        {
            takeItem();
        }
    }

    public void takeItem()
    {
        SoundPoolMgr.instance.playClip(GameActorPlayer.instance.gameObject, MyGameMgr.getInstance().clipTake);
        // Each unit of quantity adds a separate instance to the player's inventory.
        for (int i = 0; i < quantity; i++)
        {
            GameActorPlayer.instance.inventory.addItemInstance(ItemDefMgr.getItemDef(itemId));
        }
        GameEventLog.instance.onGameEvent("Item: " + ItemDefMgr.getItemDef(itemId).name);

        GameActorPlayer.instance.getSwipeLook().clearLook();

        // Destroying the object runs OnDestroy, dropping it from the store so it is not saved
        // again.
        Destroy(gameObject);
    }
}
