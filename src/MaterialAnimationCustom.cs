/*
 * Scrolls the offset of the texture property named by texName along U, V or both, at scrollSpeed
 * per second, wrapping at 1. With neither flag set, it does nothing.
 */
using UnityEngine;
 
 public class MaterialAnimationCustom : MonoBehaviour {
 	public bool u;
 	public bool v;
 	public string texName = "_Detail";
	protected float offset;
	public float scrollSpeed = 0.5f;
	protected Vector2 vOffset = Vector2.zero;
 	
 	// Use this for initialization
 	void Start () {
 	}
 	
 	// Update is called once per frame
 	void Update () {
		// Example: speed 0.5 at time 3 gives 1.5 % 1 = 0.5.
		offset = (Time.time * scrollSpeed) % 1;
		if (u && v) {
			vOffset.x = offset;
			vOffset.y = offset;
			GetComponent<Renderer>().material.SetTextureOffset (texName, vOffset);
		} else if (u) {
			vOffset.x = offset;
			vOffset.y = 0;
			GetComponent<Renderer>().material.SetTextureOffset (texName, vOffset);
		} else if (v) {
			vOffset.x = 0;
			vOffset.y = offset;
			GetComponent<Renderer>().material.SetTextureOffset (texName, vOffset);
		}
 	}
}
