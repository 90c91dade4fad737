/*
 * Adds a MeshCollider to each listed object in turn, waiting 0.5 s before each one, so four
 * objects finish after about 2 s.
 */
using System.Collections;
using UnityEngine;

public class NodeRootInfo : MonoBehaviour
{
	public GameObject[] objRestoreMeshCollider;

	void Start ()
	{
	}

	public void restoreColliders()
	{
		StartCoroutine (doRestoreColliders ());
	}
	
	IEnumerator doRestoreColliders()
	{
		int i = 0;
		while (i < objRestoreMeshCollider.Length) {
			yield return new WaitForSeconds(0.5f);
			objRestoreMeshCollider[i].AddComponent<MeshCollider>();
			i++;
		}
		yield return null;
	}
}
