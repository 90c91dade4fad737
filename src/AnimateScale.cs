/*
 * Each time the object is enabled, waits the optional delay, plays any attached AudioSource, then
 * interpolates localScale from the scale captured once in Awake to targetScale over time seconds.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// scales an item to the specified size in a short time
/// </summary>
public class AnimateScale : MonoBehaviour {
	public float delay;
	public Vector3 targetScale;
	public float time;
	private Transform myTransform;
	
	protected Vector3 startScale;
	
	void Awake() {
		startScale = transform.localScale;
		myTransform = transform;
	}
	
	private void Start () {
		print ("on start animate scale");
	}
	
	void OnEnable() {
		print ("on enable animate scale");
		StartCoroutine(doAnimateScale());
	}
	
	IEnumerator doAnimateScale() {
		// wait the delay
		
		if (delay > 0) {
			yield return new WaitForSeconds(delay);
		}
		
		if (GetComponent<AudioSource>() != null) {
			GetComponent<AudioSource>().Play();
		}
		
		bool done = false;
		float timeElapsed = 0;
		while (!done) {
			timeElapsed += Time.deltaTime;
			// With time 0.5, 0.25 s elapsed gives t 0.5 (halfway); time 0 gives infinity, clamped
			// to 1 on the first frame.
			float t = timeElapsed / time;
			
			if (t >= 1.0f) {
				t = 1.0f;
				done = true;
			}
				
			myTransform.localScale = Vector3.Lerp(startScale, targetScale, t);
			
			yield return null;
		}
	}
}
