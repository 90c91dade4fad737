/*
 * Fades this object's renderer colour from c1 to c2 and, when reverseFade is set, back to c1, then
 * destroys the object or its parent. Start picks the length of each leg and launches the doFade
 * coroutine. Between the two legs the coroutine can move the main camera to this object.
 */
using UnityEngine;
using System.Collections;

public class OverlayFade : MonoBehaviour 
{
	public float delayFadeStart        = 0;
	public float totalTime             = 1;
	public Color c1                    = new Color( 1, 1, 1, 0 );
	public Color c2                    = new Color( 1, 1, 1, 1 );
	public bool  reverseFade           = true;
	public bool  moveMainCam           = true;
	public float delayFadeDestroy      = 0.1f;
	
	protected float fadeTime;

	// Use this for initialization
	void Start () 
	{
		if ( reverseFade )
		{
			// Both legs share totalTime, so a totalTime of 1 gives 0.5 seconds in and 0.5 seconds
			// back.
			fadeTime = totalTime * 0.5f;
		}
		else
		{
			fadeTime = totalTime;
		}
		
		// Renderer.material gives this renderer its own material instance, so the colour change
		// does not touch other objects using the same material.
		GetComponent<Renderer>().material.color = c1;
		StartCoroutine( doFade() );
	}

	protected IEnumerator doFade()
	{
		if ( delayFadeStart > 0 )
		{
			yield return new WaitForSeconds( delayFadeStart );
		}
		
		float currentTime = 0;
		bool done = false;
		while ( !done )
		{
			currentTime += Time.deltaTime;
			float t = currentTime / fadeTime;
			
			if ( t >= 1 )
			{
				t = 1;
				done = true;
			}
			
			GetComponent<Renderer>().material.color = Color.Lerp( c1, c2, t );
			yield return null;
		}
		
		
		if ( moveMainCam )
		{
			// The camera takes this object's x and sits 3 units above it, but keeps its own z;
			// CameraMgr.instance must exist by then.
			float camZ = CameraMgr.instance.camMain.transform.position.z;
			Vector3 pos = transform.position;
			pos.z = camZ;
			pos.y += 3;
			CameraMgr.instance.camMain.transform.position = pos;
		}
		
		if ( !reverseFade )
		{
			yield return null;
		}
		else
		{
			currentTime = 0;
			done = false;
			while ( !done )
			{
				currentTime += Time.deltaTime;
				float t = currentTime / fadeTime;
				
				if ( t >= 1 )
				{
					t = 1;
					done = true;
				}
				
				GetComponent<Renderer>().material.color = Color.Lerp( c2, c1, t );
				yield return null;
			}
		}
		
		// Destroying the parent removes this object along with it.
		if ( transform.parent != null )
		{
			Destroy( transform.parent.gameObject, delayFadeDestroy );
		}
		else
		{
			Destroy( gameObject, delayFadeDestroy );
		}
	}
}
