/*
 * UseEffect describes one effect of an item definition, and its description text is either set
 * directly or looked up from the effect definitions. ItemEnhancement is an add-on item applied to
 * another item. It keeps its source definition and charges, pulls its display meshes from the
 * object pool on attach, parents them to a mount point, and returns them to the pool on release.
 */
using System.Collections.Generic;
using UnityEngine;

public class UseEffect
{
	public string effectId;
	public int effectLevel;
	public float duration;
	public bool removeAfterAttack;

	// data for current effect
	public float fData;
	public int nData;
	public string sData;
	public string desc;
	
	public UseEffect(string effectId, int effectLevel)
	{
		this.effectId = effectId;
		this.effectLevel = effectLevel;
	}
	
	public string getDesc()
	{
		// A desc that has been set overrides the effect definition; an unknown effect id yields
		// "Unknown Effect".
		if (desc != null)
			return desc;
		
		EffectDef def = EffectDefMgr.getEffectDef(effectId);
		if (def != null)
			return def.getDesc();

		return "Unknown Effect";
	}
}

public class ItemEnhancement
{
	public ItemDef defSrc = null;
	public List<ItemMeshInfo> listMeshInfo = new List<ItemMeshInfo>();
	public int currentCharges = 0;
	public ActorWeaponEnhancement actorWeaponEnhancement = null;
	
	public ItemEnhancement(ItemDef defSrc, int currentCharges)
	{
		this.defSrc = defSrc;
		this.currentCharges = currentCharges;
	}
	
	public bool isChargedEffect()
	{
		// A charges value of -1 marks an uncharged enhancement; zero or more counts as charged.
		if (defSrc.charges > -1)
			return true;
		return false;
	}
	
	public void attach(Transform tMountItem)
	{
		if (defSrc.prefabDefs == null)
			return;

		foreach (PrefabDef prefabDef in defSrc.prefabDefs)
		{
			ItemMeshInfo itemMeshInfo = getMeshInfoByDef(prefabDef);
			if (itemMeshInfo != null)
			{
				itemMeshInfo.myTransform.parent = tMountItem;
				itemMeshInfo.myTransform.localPosition = Vector3.zero;
				itemMeshInfo.myTransform.localRotation = Quaternion.identity;
				itemMeshInfo.myTransform.gameObject.active = true;
				// Keeps the first ActorWeaponEnhancement found across the prefabs;
				// ItemInstance.getActorWeaponEnhancement reads it to tint the weapon.
				if (actorWeaponEnhancement == null)
					actorWeaponEnhancement = itemMeshInfo.myTransform.gameObject.GetComponent<ActorWeaponEnhancement>();
				GameUtil.setLayerRecursively(itemMeshInfo.myTransform.gameObject, tMountItem.gameObject.layer);
			}
		}
	}
	
	public void release()
	{
		foreach (ItemMeshInfo itemMeshInfo in listMeshInfo)
			ObjectPoolMgr.instance.returnObject(itemMeshInfo.myTransform.gameObject);
		// After release the list is empty, so a later attach pulls fresh objects from the pool.
		listMeshInfo.Clear();
		actorWeaponEnhancement = null;
	}
	
	protected ItemMeshInfo getMeshInfoByDef(PrefabDef prefabDef)
	{
		foreach (ItemMeshInfo itemMeshInfo in listMeshInfo)
		{
			// Meshes are cached per PrefabDef, so repeated attach calls move the same objects
			// instead of pulling new ones.
			if (itemMeshInfo.myDef == prefabDef)
				return itemMeshInfo;
		}
		
		GameObject goPrefab = ObjectPoolMgr.instance.retrieveAutoObject(ItemDefMgr.RESOURCE_BASE_EQUIP + prefabDef.prefabName);
		ItemMeshInfo m = new ItemMeshInfo(prefabDef, goPrefab.transform);
		listMeshInfo.Add(m);
		return m;
	}
}
