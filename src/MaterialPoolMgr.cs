using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Caches materials loaded from resources by path so each material is only loaded once.
/// </summary>
public class MaterialPoolMgr : MonoBehaviour 
{
	public static MaterialPoolMgr instance;
	public Material[] materialAlwaysLoaded;
	
	private Dictionary<string, Material> htPool = new Dictionary<string, Material>();		// Dictionary<materialPathName, materialFromPool>
	
	void Awake()
	{
		instance = this;
	}
	
	/// <summary>
	/// Flushes the material pool of everything.
	/// </summary>
	public void reset()
	{
		htPool.Clear();
	}
	
	/// <summary>
	/// Gets the material from the pool, loading it from resources if it isn't pooled yet.
	/// </summary>
	public Material getMaterial(string path)
	{
		Material val = null;
		if (!htPool.TryGetValue(path, out val))
		{
			val = Resources.Load(path) as Material;
			if (val == null)
			{
				print("******ERROR: failed to load material: " + path);
			}
			else
				htPool.Add(path, val);
		}
		
		return val;
	}
}
