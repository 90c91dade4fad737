/*
 * Set on an ObjectPool to prepare each object the pool instantiates (initPoolObject).
 */
using UnityEngine;

public interface ObjectPoolEntryInitializer
{
	void initPoolObject(GameObject obj);
}
