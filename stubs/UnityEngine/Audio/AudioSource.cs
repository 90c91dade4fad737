// Stand-in for UnityEngine.AudioSource (Unity engine): stores what is set, plays nothing; isPlaying follows
// Play/PlayDelayed/Stop (and playOnAwake, and stops when disabled), and a clip that doesn't loop stops at its end.
using System;

namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1 }

	public enum FFTWindow { BlackmanHarris = 5 }

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public float spatialBlend { get; set; }
		public bool playOnAwake { get; set; } = true;
		public AudioRolloffMode rolloffMode { get; set; }
		bool playing;
		float timeEnd;

		public bool isPlaying => playing && (loop || Time.realtimeSinceStartup < timeEnd);

		public void Play() => PlayDelayed(0f);

		public void PlayDelayed(float delay)
		{
			playing = true;
			timeEnd = Time.realtimeSinceStartup + delay + (clip != null ? clip.length : 0f);
		}

		public void Stop() => playing = false;

		public void GetOutputData(float[] samples, int channel) => Array.Clear(samples, 0, samples.Length);

		public void GetSpectrumData(float[] samples, int channel, FFTWindow window) => Array.Clear(samples, 0, samples.Length);

		void OnEnable()
		{
			if (playOnAwake && clip != null) Play();
		}

		void OnDisable() => playing = false;
	}
}
