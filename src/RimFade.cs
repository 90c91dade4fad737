/*
 * Fades the renderer colour from c1 to c2 over fadeTime, and back to c1 when reverseFade is set.
 * Unlike the overlay fade it never moves the camera. Afterwards the object, or its parent if it
 * has one, is destroyed after delayFadeDestroy seconds.
 */
using UnityEngine;
using System.Collections;

public class RimFade : MonoBehaviour 
{
	public float delayFadeStart        = 0;
	public float totalTime             = 1;
	public Color c1                    = new Color( 1, 1, 1, 0 );
	public Color c2                    = new Color( 1, 1, 1, 1 );
	public bool  reverseFade           = true;
	public float delayFadeDestroy      = 0.1f;
	
	protected float fadeTime;

	// Use this for initialization
	void Start () 
	{
		if ( reverseFade )
		{
			fadeTime = totalTime * 0.5f;
		}
		else
		{
			fadeTime = totalTime;
		}
		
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
			// t is elapsed time over duration, clamped to 1 on the last frame so the final colour
			// is exactly c2; with fadeTime 0.5 at 60 frames per second this takes about 30 frames.
			float t = currentTime / fadeTime;
			
			if ( t >= 1 )
			{
				t = 1;
				done = true;
			}
			
			GetComponent<Renderer>().material.color = Color.Lerp( c1, c2, t );
			yield return null;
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
