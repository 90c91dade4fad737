/*
 * When its WorldTarget is destroyed, takes a loot container from the pool and places it at this
 * object's collider centre. It then gives the container lootId, generates its contents and, if it
 * has a Rigidbody, pops it upward with a unit impulse.
 */
using UnityEngine;

public class WorldTargetLoot : WorldTargetListener 
{
    public GameObject prefabLootContainer;
    public string lootId;

	void Awake()
    {
        WorldTarget target = GetComponent<WorldTarget>();
        target.addListener(this);
    }

    public override void onWorldTargetDestroy()
    {
        if (prefabLootContainer != null)
        {
            GameObject lootContainer = ObjectPoolMgr.instance.retrieveAutoObject(prefabLootContainer);
            lootContainer.transform.position = (GetComponent<Collider>().bounds.center);
            LootContainer container = lootContainer.GetComponentInChildren<LootContainer>();
            container.lootId = lootId;
            container.generateContents();
            if (lootContainer.GetComponent<Rigidbody>() != null)
            {
                lootContainer.GetComponent<Rigidbody>().AddForce(Vector3.up, ForceMode.Impulse);
            }
        }
    }
}
