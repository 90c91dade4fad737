/*
 * Each frame, slides the offset of the material's main texture back and forth between 0 and
 * maxOffset, along U, V or both as the flags select. With neither flag set, nothing is written.
 */
using UnityEngine;
 
 public class MaterialAnimation3 : MonoBehaviour {
 	public bool u;
 	public bool v;
	protected float offset;
	public float scrollSpeed = 0.5f;
	public float maxOffset = 0.1f;
	protected Vector2 vOffset = Vector2.zero;
 	
 	// Use this for initialization
 	void Start () {
 	}
 	
 	// Update is called once per frame
 	void Update () {
		// PingPong bounces rather than wraps. With speed 0.5 and max 0.1, time 0.2 gives 0.1 and
		// time 0.3 gives 0.05.
		offset = Mathf.PingPong(Time.time * scrollSpeed, maxOffset);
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
