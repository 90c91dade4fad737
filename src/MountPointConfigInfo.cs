/*
 * Plain data holder pairing a position vector with a rotation quaternion.
 */
using UnityEngine;

public class MountPointConfigInfo {
	
	public Vector3 pos;
	public Quaternion rot;
	
	public MountPointConfigInfo() {
		
	}	
}
