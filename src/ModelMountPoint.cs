/*
 * Pairs a mount transform with the list of models attached there.
 */
using UnityEngine;
using System.Collections.Generic;

public class ModelMountPoint
{
	public Transform t;
	public List<GameObject> model;
}
