/*
 * Scrolls the material's main texture offset steadily along U, V or both, wrapping at 1. The
 * optional random starting phase stops several copies from moving in step. With the flag off, the
 * phase stays at 0.
 */
using UnityEngine;

public class MaterialAnimation4 : MonoBehaviour {
	public bool u;
	public bool v;
	public bool includeRandomBaseOffset = true;
	protected float offset;
	public float scrollSpeed = 1f;
	protected Vector2 vOffset;
	protected float baseOffset;
	
	// Use this for initialization
	void Start () {
		if (includeRandomBaseOffset) {
			baseOffset = Random.Range(0f, 1f);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Example: base 0.7, time 2 and speed 0.25 give (0.7 + 0.5) % 1 = 0.2.
		offset = (baseOffset + Time.time * scrollSpeed) % 1f;
		if (u && v) {
			vOffset.x = offset;
			vOffset.y = offset;
			GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", vOffset);
		} else if (u) {
			vOffset.x = offset;
			vOffset.y = 0;
			GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", vOffset);
		} else if (v) {
			vOffset.x = 0;
			vOffset.y = offset;
			GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", vOffset);
		}
	}
}
