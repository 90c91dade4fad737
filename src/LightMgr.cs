/*
 * The lighting context of a scene (placed in the scene): weapons and the player check for INDOOR
 * to light muzzle and player lights, and fast travel is refused indoors.
 */
using UnityEngine;

public class LightMgr : MonoBehaviour
{
	public enum WorldLightMode
	{
		OUTDOOR,
		INDOOR
	}

	public static LightMgr instance;

	public WorldLightMode worldLightMode = WorldLightMode.OUTDOOR;

	void Awake()
	{
		instance = this;
	}
}
