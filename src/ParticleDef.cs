/*
 * Data for one particle effect: prefab name, attach mount name, start delay, duration (2 by
 * default) and a tag. attachMount holds the mount as a string such as PARTICLE_MOUNT_ROOT, while
 * ParticleMount lists the mount names as an enum.
 */
using UnityEngine;

public class ParticleDef {

	public enum ParticleMount {
		Root,
		Weapon,
		Spine,
		Hands
	};

    public static string RESOURCE_BASE = "particles/";

	public static string PARTICLE_MOUNT_ROOT = "Root";
    
    public string attachMount;
	public string particlePrefab;
	public float delay;
    public float duration = 2;
    public string tag;

	public ParticleDef ( string prefab ) {
		particlePrefab = prefab;
	}
}
