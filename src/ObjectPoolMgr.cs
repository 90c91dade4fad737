/*
 * Keeps a name-keyed set of ObjectPool instances and lends out their GameObjects. An instance
 * counts as free only when it is inactive and parented under tPoolRoot. Retrieving it activates
 * and detaches it, and returning it reparents and deactivates it. Delayed returns run as
 * coroutines that first stop particle emission. Objects waiting on such a return sit in
 * listReturnPending, so returnAllPending can finish them early. Awake finds or creates the pool
 * root and warms up the listed prefabs with audio muted.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ObjectPoolMgr : MonoBehaviour 
{
	public static ObjectPoolMgr instance;
	public Transform tPoolRoot;
	public GameObject[] prefabWarmup;
	private Dictionary<string, ObjectPool> htPool = new Dictionary<string, ObjectPool>();	
	/// <summary>
	/// Holds objects whose delayed return has started but not finished. returnObject removes each
	/// one when it finally comes back.
	/// </summary>
	protected List<GameObject> listReturnPending = new List<GameObject>(); 	// objects on hold until awake completes, then they return naturally
	
	void Awake()
	{
		instance = this;
		
		// Reuses a root found by name or creates a new one. Either way, the root becomes a child
		// of this manager with no local offset or rotation.
		GameObject poolRoot = GameObject.Find("_ObjectPoolRoot");
		if (poolRoot == null)
			poolRoot = new GameObject("_ObjectPoolRoot");
		
		tPoolRoot = poolRoot.transform;
		tPoolRoot.parent = transform;
		
		tPoolRoot.localPosition = Vector3.zero;
		tPoolRoot.localRotation = Quaternion.identity;
		
		StartCoroutine(doWarmup());
	}
	
	/// <summary>
	/// Spreads warm-up over several frames with audio muted: spawn one instance per prefab, let
	/// WarmupCam warm them up on the next frame, return them all, then set the volume back to 1.
	/// </summary>
	IEnumerator doWarmup()
	{
		AudioListener.volume = 0;
		
		yield return null;
		// warmup all objects
		List<GameObject> listWarmup = new List<GameObject>();
		for (int i = 0; i < prefabWarmup.Length; i++)
		{
			GameObject obj = retrieveAutoObject(prefabWarmup[i]);
			obj.transform.position = new Vector3(0f,4900,0f);
			listWarmup.Add(obj);
		}
		
		yield return null;
		WarmupCam.instance.warmUp();
		
		yield return null;
		foreach(GameObject obj in listWarmup)
		{
			returnObject(obj);
		}
		
		
		yield return null;
		AudioListener.volume = 1;
	}
	
	/// <summary>
	/// Destroys every instance in every pool and clears the static instance.
	/// </summary>
	void OnDestroy()
	{
		print ("ObjectPoolMgr OnDestroy");
		foreach(ObjectPool pool in htPool.Values)
		{
			pool.destroy();
		}
		instance = null;
	}

	/// <summary>
	/// Copies the non-null entries first, because returnObject removes items from listReturnPending
	/// and would change the list while it is being looped over.
	/// </summary>
	public void returnAllPending()
	{
		// fix collection error
		List<GameObject> listReturn = new List<GameObject>();
		foreach(GameObject curr in listReturnPending)
		{
			if (curr != null)
				listReturn.Add(curr);
		}
		
		foreach(GameObject curr in listReturn)
		{
			returnObject(curr);
		}
		
		listReturnPending.Clear();
	}
	
	// pool creation
	public ObjectPool createObjectPool(GameObject obj, int poolSize)
	{
		return createObjectPool(obj.name, obj, poolSize);
	}
	
	public ObjectPool createObjectPool(string poolName, GameObject obj, int poolSize)
	{
		return createObjectPool(poolName, obj, poolSize, null);
	}
	
	/// <summary>
	/// If a pool with this name exists, it is returned unchanged, and obj, poolSize and initializer
	/// are ignored. For example, asking for 10 after an auto pool of 3 leaves it at 3.
	/// </summary>
	public ObjectPool createObjectPool(string poolName, GameObject obj, int poolSize, ObjectPoolEntryInitializer initializer)
	{
		if (hasPool(poolName))
		{
			ObjectPool pool2 = htPool[poolName];
			return pool2;
		}
		
		ObjectPool pool = new ObjectPool(poolName, obj);
		pool.setInitializer(initializer);
		
		for (int i = 0; i < poolSize; i++)
		{
			pool.addObject();
		}
		
		htPool[poolName] = pool;
		return pool;
	}
	
	/// <summary>
	/// A new auto pool starts with 3 instances and can grow. reset deactivates any that start out
	/// active, so they count as free for retrieveObject.
	/// </summary>
	public ObjectPool createObjectPoolAuto(GameObject obj)
	{
		if (!hasPool(obj.name))
		{
			ObjectPool p = createObjectPool(obj, 3);
			p.autoExpand = true;
			p.reset();
			return p;
		}
		
		ObjectPool pool = getObjectPool(obj.name);
		return pool;
	}
	
	public bool hasPool(string poolName)
	{
		if (htPool.ContainsKey(poolName))
			return true;
		
		return false;
	}
	
	public ObjectPool getObjectPool(string poolName)
	{
		if (!hasPool(poolName))
		{
			return null;
		}
		else
			return htPool[poolName];
	}
	
	public void ensurePool(GameObject prefab)
	{
		// auto create it
		if (hasPool(prefab.name))
		{
			// flag to auto expand pools if needed
			getObjectPool(prefab.name).autoExpand = true;
		}
		else
		{
			ObjectPool p = ObjectPoolMgr.instance.createObjectPool(prefab.name, prefab, 3);
			p.autoExpand = true;
			p.reset();
		}
	}
	
	
	// return pool object
	public GameObject retrieveObject(string poolName)
	{
		if (!hasPool(poolName))
		{
			return null;
		}
		
		ObjectPool pool = htPool[poolName];
		foreach(ObjectPoolEntry entry in pool.list)
		{
			// An instance that is inactive but not under tPoolRoot is skipped. One example is an
			// instance detached by a delayed return that has not finished yet.
			if (!entry.obj.active && entry.obj.transform.parent == tPoolRoot)
			{
				// tell the object it has been recycled, if it wants
				GameUtil.setActiveState(entry.obj, true);
				entry.obj.transform.parent = null;
				
				ParticleEmitter[] emitters = entry.obj.GetComponentsInChildren<ParticleEmitter>();
				for(int i = 0; i < emitters.Length; i++)
				{
					emitters[i].ClearParticles();
					emitters[i].emit = true;
				}
				
				ParticleSystem[] systems = entry.obj.GetComponentsInChildren<ParticleSystem>();
				for(int i = 0; i < systems.Length; i++)
				{
					systems[i].enableEmission = true;
				}
				
				return entry.obj;
			}
		}
		
		// When no entry is free, an expandable pool makes one more instance and hands it out
		// detached. A fixed-size pool returns null.
		if (pool.autoExpand)
		{
			ObjectPoolEntry entry3 = pool.addObject();
			entry3.obj.transform.parent = null;
			return entry3.obj;
		}
	
		return null;
	}
	
	public GameObject retrieveAutoObject(string poolName, GameObject prefab)
	{
		// auto create it
		if (!hasPool(poolName))
		{
			ObjectPool p = createObjectPool(poolName, prefab, 1);
			p.autoExpand = true;
			p.reset();
		}
		
		return retrieveObject(poolName);
	}
	
	public GameObject retrieveAutoObject(GameObject prefab)
	{
		return retrieveAutoObject(prefab.name, prefab);
	}
	
	/// <summary>
	/// The name-only form loads the prefab from Resources on first use. If loading fails, it
	/// returns null and creates no pool.
	/// </summary>
	public GameObject retrieveAutoObject(string prefabName)
	{
		if (!hasPool(prefabName))
		{
			GameObject prefab = Resources.Load(prefabName) as GameObject;
			if (prefab == null)
			{
				print("failed to load auto object: " + prefabName);
				return null;
			}

			ObjectPool p = createObjectPool(prefabName, prefab, 1);
			p.autoExpand = true;
			p.reset();
		}
		
		return retrieveObject(prefabName);
	}
	
	public void resetPool(string poolName)
	{
		if (!hasPool(poolName))
		{
			return;
		}
		
		ObjectPool pool = htPool[poolName];
		pool.reset();
	}	
	
	
	
	// return pool object
	public void returnObject(GameObject obj)
	{
		// Null is ignored. The object is reparented under tPoolRoot and deactivated, which
		// together make it free again, and is then dropped from the pending list.
		if (obj == null)
			return;
		
		obj.transform.parent = tPoolRoot;
		
		// tell the object it is being recycled, if it wants
		GameUtil.setActiveState(obj, false);
		
		// remove from pending
		listReturnPending.Remove(obj);
	}
	
	
	
	// return after delay and moves pool item off stage even after returning to prevent effects from entering new scene with lighting.
	public void returnObject(GameObject obj, float delay, float delayTurnOffEmitters)
	{
		// save in list
		if (!listReturnPending.Contains(obj))
			listReturnPending.Add(obj);
		
		StartCoroutine(returnPoolObject(obj, delay, delayTurnOffEmitters));
	}

	/// <summary>
	/// Detaches the object right away, waits delayTurnOffEmitters, stops emission, waits the rest
	/// of delay, then returns it. For example, with delay 3 and delayTurnOffEmitters 1, emission
	/// stops at 1 s and the return happens at 3 s. If delay is not larger than
	/// delayTurnOffEmitters, the second wait is skipped.
	/// </summary>
	IEnumerator returnPoolObject(GameObject objToReturn, float delay, float delayTurnOffEmitters)
	{
		objToReturn.transform.parent = null;
		
		if (delayTurnOffEmitters > 0)
			yield return new WaitForSeconds(delayTurnOffEmitters);
			
		ParticleEmitter[] emitters = objToReturn.GetComponentsInChildren<ParticleEmitter>();
		for(int i = 0; i < emitters.Length; i++)
			emitters[i].emit = false;
		
		ParticleSystem[] pSystems = objToReturn.GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < pSystems.Length; i++)
		{
			pSystems[i].enableEmission = false;
		}
		
		if (delay-delayTurnOffEmitters > 0)
			yield return new WaitForSeconds(delay-delayTurnOffEmitters);
		
		returnObject(objToReturn);
	}
	
	// Version that saves Parent
	
	// return after delay and moves pool item off stage even after returning to prevent effects from entering new scene with lighting.
	public void returnObjectSaveParent(GameObject obj, float delay, float delayTurnOffEmitters)
	{
		// save in list
		if (!listReturnPending.Contains(obj))
			listReturnPending.Add(obj);
		
		StartCoroutine(returnPoolObjectSaveParent(obj, delay, delayTurnOffEmitters));
	}

	/// <summary>
	/// Same steps as the detaching version, but the object keeps its current parent until
	/// returnObject moves it under tPoolRoot.
	/// </summary>
	IEnumerator returnPoolObjectSaveParent(GameObject objToReturn, float delay, float delayTurnOffEmitters)
	{
		if (delayTurnOffEmitters > 0)
			yield return new WaitForSeconds(delayTurnOffEmitters);
			
		ParticleEmitter[] emitters = objToReturn.GetComponentsInChildren<ParticleEmitter>();
		for(int i = 0; i < emitters.Length; i++)
			emitters[i].emit = false;
		
		ParticleSystem[] pSystems = objToReturn.GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < pSystems.Length; i++)
		{
			pSystems[i].enableEmission = false;
		}
		
		if (delay-delayTurnOffEmitters > 0)
			yield return new WaitForSeconds(delay-delayTurnOffEmitters);
		
		returnObject(objToReturn);
	}
	
	// return after delay
	public void returnObject(GameObject obj, float delay)
	{
		// save in list
		if (!listReturnPending.Contains(obj))
			listReturnPending.Add(obj);
		
		StartCoroutine(returnPoolObject(obj, delay));
	}

	/// <summary>
	/// Detaches the object at once, then returns it after delay. With a delay of zero or less, it
	/// returns without waiting.
	/// </summary>
	IEnumerator returnPoolObject(GameObject objToReturn, float delay)
	{
		objToReturn.transform.parent = null;
		
		if (delay > 0)
			yield return new WaitForSeconds(delay);

		returnObject(objToReturn);
	}
	
	/// <summary>
	/// Return a recycled particle effect after a delay and it's time to live has expired.
	/// </summary>
	public void disableParticles(GameObject objRoot, float delay)
	{
		StartCoroutine(stopParticles(objRoot, delay));
	}
	
	/// <summary>
	/// After the delay, this only disables the particle effects under objRoot through GameUtil. It
	/// does not return the object to a pool.
	/// </summary>
	protected IEnumerator stopParticles(GameObject objRoot, float delay)
	{
		if (delay > 0)
			yield return new WaitForSeconds(delay);
		
		GameUtil.disableAllParticleEffects(objRoot);
	}
	

	/// <summary>
	/// Gets the root parent for this object.  Could be this object also.
	/// </summary>
	public static GameObject findRootObject(GameObject obj)
	{
		// Climbs parent links until it reaches a transform with no parent. An object that already
		// has no parent is returned as it is.
		Transform t = obj.transform;
		bool found = false;
		
		while (!found)
		{
			if (t.parent == null)
				found = true;
			else
				t = t.parent;
		}
		
		return t.gameObject;
	}
	
	/// <summary>
	/// Gets the root parent for this transform.  Could be this object also.
	/// </summary>
	public static Transform findRootTransform(Transform tBase)
	{
		// Same climb as findRootObject, but it starts from and returns a Transform.
		Transform t = tBase;
		bool found = false;
		
		while (!found)
		{
			if (t.parent == null)
				found = true;
			else
				t = t.parent;
		}
		
		return t;
	}
}
