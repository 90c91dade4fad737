/*
 * Keeps a camera disabled except for a few frames after each level load, and can render one frame
 * on demand through the static instance.
 */
using UnityEngine;
using System.Collections;

public class WarmupCam : MonoBehaviour 
{
	public static WarmupCam instance;

	void Awake()
	{
		instance = this;

		GetComponent<Camera>().enabled = false;
	}

	// Use this for initialization
	void Start () 
	{
	}
	
	public void warmUp()
	{
		// Camera.Render draws one frame even while the component is disabled.
		GetComponent<Camera>().Render();
	}

	/// <summary>
	/// Leaves the camera enabled for three frames, then disables it again.
	/// </summary>
	IEnumerator doWarmup()
	{
		GetComponent<Camera>().enabled = true;

		yield return null;
		GetComponent<Camera>().enabled = true;

		yield return null;

		GetComponent<Camera>().enabled = true;

		yield return null;

		GetComponent<Camera>().enabled = false;
	}

	void OnLevelWasLoaded( int level )
	{
		StartCoroutine( doWarmup() );
	}
}
