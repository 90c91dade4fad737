// Stand-in for UnityEngine.AudioSource (Unity engine): stores what is set, plays nothing; isPlaying follows
// Play/PlayDelayed/Stop (and playOnAwake, and stops when disabled).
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

		public bool isPlaying => playing;

		public void Play() => playing = true;

		public void PlayDelayed(float delay) => playing = true;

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
