/*
 * Drives the _RotationDegrees float on this object's material, raising it by speed each second. It
 * is set back to 0 whenever the component is enabled or disabled.
 */
using UnityEngine;

public class RotatingTexture : MonoBehaviour {
	protected float rot = 0f;
	public float speed = 1f;
	protected static string PROP_ROTATION = "_RotationDegrees";
	
	// Use this for initialization
	void Start () {
	}
	
	void OnEnable ()
	{
		rot = 0;
		if (GetComponent<Renderer>() != null) {
			GetComponent<Renderer>().material.SetFloat(PROP_ROTATION, rot);
		}
	}
	
	void OnDisable ()
	{
		rot = 0;
		if (GetComponent<Renderer>() != null) {
			GetComponent<Renderer>().material.SetFloat(PROP_ROTATION, rot);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (GetComponent<Renderer>() != null) {
			// The value sent is wrapped into 0–360 and lags one frame, because rot is advanced
			// only after it is written.
			GetComponent<Renderer>().material.SetFloat(PROP_ROTATION, Mathf.Repeat(rot, 360f));
		}
		rot += Time.deltaTime * speed;
	}
}
