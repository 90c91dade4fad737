/*
 * Streams detail meshes around the player. Awake picks a detail level from the device generation.
 * onGameInit at level THREE loads the quadtree pack and runs a first query, and onUpdate
 * re-queries the tree around the player. The tree calls back into onBecameActive and
 * onBecameInactive, which hand nodes to pooled mesh objects kept in objPool, reusing inactive ones
 * before creating new ones. When fadeIn is set, onUpdateFaders raises the vertex alpha of fading
 * entries every 0.3 s. initQuadTree must run before onUpdate or the callbacks, since it creates
 * both the pool and the tree.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/////////////////////////////////////////////////////////////
public class DetailPack : GameBehaviour, QuadTreeStreamHandler
{
	public String packName;
	public int objectLayer;
	public int meshesPerNode;
	public int totalMeshes;
	public int totalFileSize;
	public Material[] mat;
	public float detailLevel = 1.0f;
	public float activeRadius = 20f;
	public bool fadeIn = true;

	/////////////////////////////////////////////////////////////
	void Awake()
	{
		// The lowest device generation gets 0, which skips registration below, and onGameInit
		// destroys the object while the level stays at 0.
		if (GameMgr.DEVICE_GEN < GameMgr.DEVICE_GEN2) {
			detailLevel = 0f;
		} else if (GameMgr.DEVICE_GEN < GameMgr.DEVICE_GEN3) {
			detailLevel = 0.1f;
		} else if (GameMgr.DEVICE_GEN < GameMgr.DEVICE_GEN4) {
			detailLevel = 0.2f;
		} else {
			detailLevel = 0.5f;
		}
		if (detailLevel > 0f)
			GameMgr.registerGameBehaviour(this, 2f);
	}

	public override void onGameInit (InitLevel level)
	{
		if (level == InitLevel.THREE) {
			if (detailLevel <= 0f) {
				Destroy(gameObject);
				return;
			}
			initQuadTree();
			onUpdate();
			if (fadeIn)
				InvokeRepeating("onUpdateFaders", 0.3f, 0.3f);
		}
	}
	
	Vector3 posLastQuery;

	/////////////////////////////////////////////////////////////
	public void initQuadTree()
	{
		objPool = new List<DetailPackInfo>();
		qst = new QuadTreeStream();
		// Placed far from any play position so the first onUpdate passes the movement check and
		// runs a query.
		posLastQuery = new Vector3(-10000, -10000, -10000);

		qst.loadFromResourceFile(packName, detailLevel, fadeIn, this);
		qst.calcStats();
		
		print (qst.stats.ToString());
	}
	
	/////////////////////////////////////////////////////////////
	public void traverseAll(QuadTreeStreamHandler handler)
	{
		qst.traverse(handler, Vector3.zero, 999999);
	}

	public List<DetailPackInfo> getObjectPool()
	{
		return objPool;
	}

	////////////////////////////////////////////////////////////////
	override public void onUpdate()
	{
		if (GameActorPlayer.instance == null)
			return;
		
		// Re-queries only after the player has moved at least half the radius since the last
		// query; with activeRadius 20, moves under 10 units do nothing.
		if (Vector3.Distance(posLastQuery, GameActorPlayer.instance.myTransform.position) < activeRadius * 0.5f) {
			return;
		}
		posLastQuery = GameActorPlayer.instance.myTransform.position;
		
		qst.traverse(this, GameActorPlayer.instance.myTransform.position, activeRadius);

		int count = 0;
		foreach(DetailPackInfo info in objPool)
		{
			if(info.obj.active) {
				count++;
			}
		}
	}

	/////////////////////////////////////////////////////////////
	QuadTreeStream qst;
	List<DetailPackInfo> objPool;
	
	public void onUpdateFaders() {
		foreach (DetailPackInfo info in objPool) {
			if(info.obj.active) {
				switch(info.state) {
				case 1:
					// Only the first vertex alpha is checked. With 0.05 added every 0.3 s, a node
					// starting at 0 reaches 1 after 20 ticks, about 6 s, and then moves to state
					// 2.
					if(info.node.colors[0].a < 1f) {
						info.node.addAlphaAll(0.05f);
						info.mesh.colors = info.node.colors;
					} else {
						info.state = 2;
					}
					break;
				}
			}
		}
	}
	
	/////////////////////////////////////////////////////////////
	public DetailPackInfo getNextDetailPackInfo() {
		// Reuses the first inactive pooled object; the pool only grows and never shrinks.
		foreach (DetailPackInfo info in objPool) {
			if (!info.obj.active) {
				return info;
			}
		}
		return createDetailPackInfo();
	}
	
	/////////////////////////////////////////////////////////////
	public DetailPackInfo createDetailPackInfo() {
		GameObject obj = new GameObject("detailPackNode");
		obj.layer = objectLayer;
		MeshFilter mf = (MeshFilter)obj.AddComponent (typeof(MeshFilter));
		Mesh mesh = mf.mesh;
		MeshRenderer mr = (MeshRenderer)obj.AddComponent (typeof(MeshRenderer));
		mr.castShadows = false;
		DetailPackInfo dpi = new DetailPackInfo(obj, mr, mesh);
		objPool.Add (dpi);
		dpi.clear ();
		return dpi;
	}

	/////////////////////////////////////////////////////////////
	public void onBecameActive(QuadNode node)
	{
		DetailPackInfo dpi = getNextDetailPackInfo ();
		dpi.setNode (node);
		// Alpha starts at zero so the faders can raise it from there.
		if (fadeIn)
			dpi.node.setAlphaAll (0);
		node.fillMesh (fadeIn, mat, dpi.meshRenderer, dpi.mesh);
	}

	/////////////////////////////////////////////////////////////
	public void onBecameInactive(QuadNode node)
	{
		// Clears every pooled entry bound to this node, not just the first one found.
		foreach (DetailPackInfo dpi in objPool) {
			if(dpi.node == node) {
				dpi.clear();
			}
		}
	}

	/////////////////////////////////////////////////////////////
	public void onMeshInstancesLoaded(MeshInstance[] meshInstances)
	{
	}
}
