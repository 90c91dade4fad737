/*
 * Pairs a prefab definition with the pooled object spawned for it, and either places that object
 * on a model's mount point or returns it to the pool.
 */
using UnityEngine;

public class ItemMeshInfo
{
	public PrefabDef myDef;
	public Transform myTransform;
	
	public ItemMeshInfo(PrefabDef def, Transform myT)
	{
		myTransform = myT;
		myDef = def;
	}
	
	public void attachMesh(GameModel model)
	{
		// On a model without the named mount, the object goes back to the pool instead of being
		// parented.
		if (model.hasMountPoint(myDef.mountName))
		{
			myTransform.parent = model.getMountPointByName(myDef.mountName);
			myTransform.localPosition = Vector3.zero;
			myTransform.localRotation = Quaternion.identity;
			myTransform.localScale = Vector3.one;
			myTransform.gameObject.active = true;
			MountInfo.configureIfExists(myTransform.gameObject, true);
			// First-person configuration is applied only for the player while the camera is in
			// first-person mode.
			if (model.getActor().isPlayer() && CameraMgr.instance.cameraModeId == CameraMgr.Mode.First)
				MountInfo.configureFirstPersonIfExists(myTransform.gameObject);
		}
		else if (myTransform != null)
		{
			release();
		}
		
		GameUtil.setLayerRecursively(myTransform.gameObject, model.gameObject.layer);
	}
	
	public Renderer getRenderer()
	{
		// Prefers a static MeshRenderer in the hierarchy and falls back to a SkinnedMeshRenderer;
		// it may return null.
		Renderer renderer = myTransform.gameObject.GetComponentInChildren<MeshRenderer>();
		if (renderer == null)
			renderer = myTransform.gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
		return renderer;
	}
	
	public void release()
	{
		ObjectPoolMgr.instance.returnObject(myTransform.gameObject);
	}
}
