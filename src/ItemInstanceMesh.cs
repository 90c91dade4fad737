/*
 * An item instance with visible meshes on a character. attach fetches one pooled object per prefab
 * definition, parents it to the model's matching mount point and tells the actor; it then places
 * enhancement meshes and tints, and finally swaps skin materials on every model of the actor.
 * detach undoes this: it returns the meshes to the pool, notifies the actor, releases enhancement
 * meshes and puts the base skin material back at each replaced index.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemInstanceMesh : ItemInstance
{
	/// <summary>
	/// Holds one entry per prefab definition whose mount point exists on the owner;
	/// getMeshInfoByDef fills it and detach empties it.
	/// </summary>
	protected List<ItemMeshInfo> listMeshInfo	= new List<ItemMeshInfo>();

	public ItemInstanceMesh(ItemDef def) : base(def)
	{
	}
	
	public static string MATERIAL_RESOURCE_DIR = "armor/";

	// HACK - for now only supports one skin per mesh
	public static string[] BASE_SKINS = new string[] 
	{
		"defaultArmor"
	};
	
 	public override void attach(GameModel model)
	{
		// gameModelOwner must be set first because getMeshInfoByDef checks mount points on it.
		gameModelOwner = model;
		if (def.prefabDefs != null)
		{
			foreach (PrefabDef prefabDef in def.prefabDefs)
			{
				ItemMeshInfo itemMeshInfo = getMeshInfoByDef(prefabDef);
				if (itemMeshInfo != null)
				{
					itemMeshInfo.attachMesh(gameModelOwner);
					gameModelOwner.getActor().onPrefabAttached(prefabDef);
				}
			}	
		}
		// Enhancements are attached before the material update because enhancement.attach sets the
		// ActorWeaponEnhancement that updateEnhancementMaterials reads.
		attachEnhancementPrefabs(model);
		updateEnhancementMaterials();
		
		if (def.matDefs != null)
		{
			List<GameModel> li = gameModelOwner.getActor().getModels();
			foreach (GameModel gm in li)
			{
				SkinnedMeshRenderer smr = gm.getSkinnedMeshRenderer();
				// The materials array is a copy, so the entries are replaced and the array is
				// assigned back for the change to take effect.
				Material[] materials = smr.materials;
				foreach (MaterialDef matDef in def.matDefs)
				{
					string material = MATERIAL_RESOURCE_DIR+matDef.matName;
					Material mat = MaterialPoolMgr.instance.getMaterial(material);
					
					materials[matDef.index] = mat;
				}
				smr.materials = materials;
				gm.onNewMaterialsAttached();
			}
		}
	}
	
	protected void attachEnhancementPrefabs(GameModel model)
	{
		if (def.prefabDefs == null)
			return;
		
		// The mount is chosen per prefab definition, but every enhancement is attached on each
		// pass. Since enhancement meshes are cached, the mount from the last prefab definition
		// ends up holding them.
		foreach (PrefabDef prefabDef in def.prefabDefs)
		{
			Transform tMountItem = null;
			
			// 1. first attempt to find a sub mount named MOUNT_ITEM on the specified mount
			Transform tMount = model.getMountPointByName(prefabDef.mountName);
			if (tMount != null)
				tMountItem = GameUtil.FindTFromBase(tMount.gameObject, GameModel.MOUNT_ITEM);
			
			// 2. next attempt the right weapon mount
			if (tMountItem == null)
				tMountItem = model.getMountPointByName(GameModel.MOUNT_RIGHT_WEAPON);
			
			// 3. if no right weapon, use left weapon instead
			if (tMountItem == null)
				tMountItem = model.getMountPointByName(GameModel.MOUNT_LEFT_WEAPON);
			
			// 4. if either has a mount, attach the enhancement prefabs
			if (tMountItem != null)
			{
				foreach (ItemEnhancement enhancement in listEnhancements)
				{
					enhancement.attach(tMountItem);
				}		
			}
		}
	}

	public void updateEnhancementMaterials()
	{
		if (gameModelOwner == null)
			return;
		// The enhancement tint is applied only for the player's actor.
		if (!gameModelOwner.getActor().isPlayer())
			return;
		if (def.prefabDefs == null)
			return;
		
		ActorWeaponEnhancement actorWeaponEnhancement = getActorWeaponEnhancement();
		
		foreach (PrefabDef prefabDef in def.prefabDefs)
		{
			ItemMeshInfo itemMeshInfo = getMeshInfoByDef(prefabDef);
			if (itemMeshInfo != null)
			{
				Renderer renderer = itemMeshInfo.getRenderer();
				if (renderer != null)
				{
					if (actorWeaponEnhancement != null)
					{
						// Adds a second material slot holding the shared enhancement material when
						// it is missing, then colors it. Without an enhancement, an extra slot is
						// trimmed back to the first material.
						if (renderer.materials.Length < 2)
						{
							Material[] materials = new Material[2];
							materials[0] = renderer.materials[0];
							materials[1] =  MyGameMgr.getInstance().matEnhancement;
							renderer.materials = materials;	// trigger rebuild of batch if not using normal materials
						}
						renderer.materials[1].color = actorWeaponEnhancement.enhanceColor;
					}
					else if (renderer.materials.Length > 1)
					{
						Material[] materials = new Material[1];
						materials[0] = renderer.materials[0];
						renderer.materials = materials;	// reset
					}
				}
			}
		}
	}
	
	protected ItemMeshInfo getMeshInfoByDef(PrefabDef prefabDef)
	{
		foreach (ItemMeshInfo itemMeshInfo in listMeshInfo)
		{
			if (itemMeshInfo.myDef == prefabDef)
				return itemMeshInfo;
		}
		
		// Returns null and logs when the owner has no mount point for this prefab, so callers skip
		// it; no pooled object is taken in that case.
		if (!gameModelOwner.hasMountPoint(prefabDef.mountName))
		{
			Debug.Log ("model : "+gameModelOwner.name+" doesnt have mount point: "+prefabDef.mountName);
			
			return null;
		}

		GameObject goPrefab = ObjectPoolMgr.instance.retrieveAutoObject(ItemDefMgr.RESOURCE_BASE_EQUIP + prefabDef.prefabName);
		ItemMeshInfo m = new ItemMeshInfo(prefabDef, goPrefab.transform);
		listMeshInfo.Add(m);
		return m;
	}

	public override void detach()
	{
		// The actor is read before gameModelOwner is cleared, because it is still needed for the
		// notifications and the material reset.
		GameActor gameActor = gameModelOwner.getActor();
		foreach (ItemMeshInfo itemMeshInfo in listMeshInfo)
		{
			itemMeshInfo.release();
			gameActor.onPrefabDetached(itemMeshInfo.myDef);
		}
			
		listMeshInfo.Clear();
		gameModelOwner = null;
		
		detachEnhancementPrefabs();

		if (def.matDefs != null)
		{
			List<GameModel> li = gameActor.getModels();
			foreach (GameModel gm in li)
			{
				SkinnedMeshRenderer smr = gm.getSkinnedMeshRenderer();
				Material[] materials = smr.materials;
				foreach (MaterialDef matDef in def.matDefs)
				{
					// Restores the material named in BASE_SKINS for each index the item replaced.
					string material = MATERIAL_RESOURCE_DIR+BASE_SKINS[matDef.index];
					Material mat = MaterialPoolMgr.instance.getMaterial(material);

					materials[matDef.index] = mat;
				}
				smr.materials = materials;
			}
		}
		gameModelOwner = null;
	}
	
	protected void detachEnhancementPrefabs()
	{
		foreach (ItemEnhancement enhancement in listEnhancements)
		{
			enhancement.release();
		}
	}
	
	public override int getNumPrefabs()
	{
		return listMeshInfo.Count;
	}
	
	public override GameObject getPrefabAtIndex(int index)
	{
		if (listMeshInfo.Count > index)
			return listMeshInfo[index].myTransform.gameObject;
		return null;
	}
}
