/*
 * Saves and restores loose world items. WorldItem instances add and remove themselves, and
 * onGameSave writes the count plus each item's id, position, Euler rotation and quantity into this
 * object's data table. At init level THREE, restoreContents recreates each saved item through
 * MyGameMgr.createWorldItem, and those new items then register themselves in their Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldObjectStore : GameBehaviourPersistent
{
    public static WorldObjectStore instance;

    public static string PROP_WORLD_ITEM_COUNT = "worldItemCount";

    protected List<WorldItem> listWorldItems = new List<WorldItem>();

    void Awake()
    {
        instance = this;
        ID = generateID();

        // subscribe to important events
        GameMgr.registerGameBehaviour(this);
    }

    public override void onGameInit(InitLevel level)
    {
        if (level == InitLevel.THREE)
        {
            restoreContents();
        }
    }

    public void addWorldItem(WorldItem worldItem)
    {
        // Duplicates are ignored so an item is saved once.
        if (!listWorldItems.Contains(worldItem))
        {
            listWorldItems.Add(worldItem);
        }
    }

    public void removeWorldItem(WorldItem worldItem)
    {
        listWorldItems.Remove(worldItem);
    }

    protected void restoreContents()
    {
        DataTable dt = getDataTable();

        int worldItemCount = dt.getInt(PROP_WORLD_ITEM_COUNT);

        for (int i = 0; i < worldItemCount; i++)
        {
            string itemId = dt.getString(getBaseDataId(i, "id"), string.Empty);
            Vector3 pos = dt.getVector3(getBaseDataId(i, "pos"));
            Vector3 rot = dt.getVector3(getBaseDataId(i, "rot"));
            WorldItem worldItem = MyGameMgr.createWorldItem(ItemDefMgr.getItemDef(itemId), pos, Quaternion.Euler(rot)).GetComponent<WorldItem>();
            // A missing saved quantity keeps the created item's own default.
            worldItem.quantity = dt.getInt(getBaseDataId(i, "quantity"), worldItem.quantity);
        }
    }

    protected string getBaseDataId(int index, string suffix)
    {
        // For example, index 2 with suffix "pos" gives "obj.2.pos".
        return "obj." + index + "." + suffix;
    }

    public override void onGameSave()
    {
        DataTable dt = getDataTable();

        // store all of the current world items
        dt.setInt(PROP_WORLD_ITEM_COUNT, listWorldItems.Count);

        // Indices run from 0 to Count - 1 without gaps, matching the restore loop over the saved
        // count.
        int count = 0;
        foreach (WorldItem item in listWorldItems)
        {
            dt.setString(getBaseDataId(count, "id"), item.itemId);
            dt.setVector3(getBaseDataId(count, "pos"), item.transform.position);
            dt.setVector3(getBaseDataId(count, "rot"), item.transform.rotation.eulerAngles);
            dt.setInt(getBaseDataId(count, "quantity"), item.quantity);

            count++;
        }
    }
}
