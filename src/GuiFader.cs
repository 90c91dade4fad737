/*
 * Fades this object's renderer material from one color to another, can fade back again, and
 * reports progress through a FadeStatusHandler. startFade stores the settings and starts the
 * doFade coroutine. doFade waits until a renderer exists and shows the SimpleGUIElement on this
 * object. It then waits for the optional delay, blends c1 to c2 and, when reversing, c2 back to
 * c1. Finally it hides the element.
 */
using UnityEngine;
using System.Collections;


public class GuiFader : MonoBehaviour {
	public static int STATUS_FADE0 = 0;
	public static int STATUS_FADE1 = 1;
	public static int STATUS_FADE_DONE = 2;
	
	protected FadeStatusHandler notifyFadeStatus;
	protected float delayFadeStart = 0;
	protected float fadeTime;
	protected Color c1 = new Color(1, 1, 1, 0);
	protected Color c2 = new Color(1, 1, 1, 1);
	protected bool reverseFade = true;
	
	public void startFade(Color color1, Color color2, float totalTime, bool doReverseFade, FadeStatusHandler handler)
	{
		startFade(color1, color2, totalTime, doReverseFade, handler, 0);
	}
	public void startFade(Color color1, Color color2, float totalTime, bool doReverseFade, FadeStatusHandler handler, float delayFadeStart)
	{
		c1 = color1;
		c2 = color2;
		reverseFade = doReverseFade;
		notifyFadeStatus = handler;
		this.delayFadeStart = delayFadeStart;
		if (reverseFade)
		{
			// With a reverse fade, totalTime covers both directions: a totalTime of 2 gives each
			// direction 1 second.
			fadeTime = totalTime*0.5f;
		}
		else
		{
			fadeTime = totalTime;
		}
		
		if (GetComponent<Renderer>() != null)
		{
		GetComponent<Renderer>().material.color = c1;
		}
		StartCoroutine(doFade());
	}
	
	IEnumerator doFade()
	{
		// The coroutine waits frame by frame for a renderer; startFade only sets the starting
		// color when one is already present.
		while (GetComponent<Renderer>() == null)
		{
			yield return null;
		}
		
		GetComponent<Renderer>().material.color = c1;
		float currentTime = 0;
		bool done=false;
		
		SimpleGUIElement elem = GetComponent<SimpleGUIElement>();
		elem.show(true);
		
		// user wants a wait before starting the fade
		if (delayFadeStart > 0)
		{
			yield return new WaitForSeconds(delayFadeStart);
		}
		
		if (notifyFadeStatus != null)
		{
			// The handler gets STATUS_FADE0 when the first direction starts, STATUS_FADE1 when it
			// ends and STATUS_FADE_DONE after everything. The first two are each followed by one
			// frame's wait.
			notifyFadeStatus(STATUS_FADE0);
			yield return null;
		}
		
		while (!done)
		{
			currentTime += Time.deltaTime;
			float t = currentTime/fadeTime; 
			// t is clamped to 1 so the last frame lands exactly on the target color before the
			// loop ends.
			if (t >= 1.0f)
			{
				t = 1.0f;
				done = true;
			}
			GetComponent<Renderer>().material.color = Color.Lerp(c1, c2, t);
			yield return null;
		}
		
		if (notifyFadeStatus != null)
		{
			notifyFadeStatus(STATUS_FADE1);
			yield return null;
		}
		
		yield return null;
		
		// complete fade in one direction, do they want to do both directions?
		if (!reverseFade) yield return null;
		else
		{
			// reverse the fade
			currentTime = 0;
			done=false;
			
			while (!done)
			{
				currentTime += Time.deltaTime;
				float t = currentTime/fadeTime; 
				if (t >= 1.0f)
				{
					t = 1.0f;
					done = true;
				}
				GetComponent<Renderer>().material.color = Color.Lerp(c2, c1, t);
				yield return null;
			}
		}
		
		if (notifyFadeStatus != null)
		{
			notifyFadeStatus(STATUS_FADE_DONE);
		}
		
		elem.hide(true);
	}
}
