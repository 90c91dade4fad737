/*
 * Holds one named pool of copies of a source GameObject. Each entry keeps the instance, its
 * PoolObject component and a notify flag. New instances go under ObjectPoolMgr's root, survive
 * scene loads and raise totalSize. ObjectPoolMgr decides which instances are free and hands them
 * out.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPoolEntry
{
	public GameObject obj;
	public PoolObject poolable;
	public bool sendNotifyMsg;
}
	
public class ObjectPool
{
	public string poolName;
	public GameObject objSource;
	public int totalSize;
	public bool autoExpand;
	public List<ObjectPoolEntry> list = new List<ObjectPoolEntry>();
	
	protected ObjectPoolEntryInitializer myInitializer;
	
	public ObjectPool(string poolName, GameObject src)
	{
		this.poolName = poolName;
		objSource = src;
		autoExpand = false;
	}
	
	/// <summary>
	/// Needs ObjectPoolMgr.instance to exist. The initializer, if set, runs after parenting and
	/// before the object is marked to survive scene loads.
	/// </summary>
	public ObjectPoolEntry addObject()
	{
		ObjectPoolEntry entry = new ObjectPoolEntry();
		
		// instantiate it as a child of the pool
		entry.obj = GameObject.Instantiate(objSource) as GameObject;
		entry.obj.transform.parent = ObjectPoolMgr.instance.tPoolRoot;
		entry.poolable = entry.obj.GetComponent(typeof(PoolObject)) as PoolObject;
		list.Add(entry);
		totalSize++;
		
		if (myInitializer != null)
			myInitializer.initPoolObject(entry.obj);

		GameObject.DontDestroyOnLoad(entry.obj);
		return entry;
	}
	
	/// <summary>
	/// Sends every active instance back through the manager, which puts it under the pool root and
	/// deactivates it, so it counts as free again.
	/// </summary>
	public void reset()
	{
		foreach(ObjectPoolEntry entry in list)
		{
			if (entry.obj.active)
				ObjectPoolMgr.instance.returnObject(entry.obj);
		}
	}
	
	public void destroy()
	{
		foreach(ObjectPoolEntry entry in list)
		{
			GameObject.Destroy(entry.obj);
		}
	}
	
	public void setInitializer(ObjectPoolEntryInitializer initializer)
	{
		myInitializer = initializer;
	}
}
