/*
 * Singleton music player that changes tracks by fading out the AudioSource on its own object,
 * swapping the clip, and fading back in, taking one second each way.
 */
using System.Collections;
using UnityEngine;

public class MusicMgr : MonoBehaviour
{
	public static MusicMgr instance;

	protected AudioClip clipDefault;

	private Coroutine fadeRoutine;
	private float fadeVolume;
	
	void Awake () {
		instance = this;
	}	

	public void playDefault()
	{
		if(clipDefault != null)
			setCurrentMusic(clipDefault, false);
	}
	
	public void setCurrentMusic(AudioClip clip, bool setDefault)
	{
		if (setDefault)
			clipDefault = clip;
		if (GetComponent < AudioSource > ().clip == clip)
			return;
		
		// An interrupted fade keeps the volume captured before the first fade, so the fade-in
		// never aims at a half-faded level.
		if (fadeRoutine != null)
			StopCoroutine(fadeRoutine);
		else
			fadeVolume = GetComponent < AudioSource > ().volume;
		fadeRoutine = StartCoroutine(doPlayClip(clip));
	}

	private const float fadeOutTime = 1f;
	
	IEnumerator doPlayClip(AudioClip clip)
	{
		float startVolume = GetComponent < AudioSource > ().volume;
		bool done = false;
		float timeElapsed = 0f;
		while (!done) {
			timeElapsed += Time.deltaTime;
			float t = timeElapsed / fadeOutTime;
			if (t > 1f) {
				t = 1f;
				done = true;
			}
			GetComponent < AudioSource > ().volume = Mathf.Lerp (startVolume, 0, t);
			yield return null;
		}
		
		// The clip is swapped only after the volume reaches zero, then the volume fades up to
		// fadeVolume.
		GetComponent < AudioSource > ().clip = clip;
		GetComponent < AudioSource > ().Play ();
		
		float targetVolume = fadeVolume;
		timeElapsed = 0f;
		done = false;
		while (!done) {
			timeElapsed += Time.deltaTime;
			float t = timeElapsed / fadeOutTime;
			if (t > 1f) {
				t = 1f;
				done = true;
			}
			GetComponent < AudioSource > ().volume = Mathf.Lerp (0, targetVolume, t);
			yield return null;
		}
		// Cleared so the next change captures a fresh volume.
		fadeRoutine = null;
	}
}
