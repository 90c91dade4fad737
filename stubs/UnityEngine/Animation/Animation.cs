// Stand-in for UnityEngine.Animation (Unity engine, legacy): plays nothing on screen, but keeps per-name states
// (created on demand, 1 second long unless a clip was added) and advances the playing ones' time each frame,
// honouring their wrap mode, so gameplay timing read from states (length, time, normalizedTime) holds.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		Dictionary<string, AnimationState> stateMap;
		int stateMapOwner;

		// A copy made by Instantiate shares the original's map until it first touches it; it then takes its own copy.
		Dictionary<string, AnimationState> states
		{
			get
			{
				int id = GetInstanceID();
				if (stateMap == null || stateMapOwner != id)
				{
					Dictionary<string, AnimationState> own = new Dictionary<string, AnimationState>();
					if (stateMap != null)
						foreach (KeyValuePair<string, AnimationState> kv in stateMap) own[kv.Key] = kv.Value.Copy();
					stateMap = own;
					stateMapOwner = id;
				}
				return stateMap;
			}
		}

		/// <summary>
		/// An unknown name creates and keeps a new 1-second state here, where Unity's indexer
		/// returns null.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!states.TryGetValue(name, out state))
				{
					state = new AnimationState { name = name };
					states[name] = state;
				}
				return state;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in states.Values) if (s.enabled) return true;
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState state;
			return states.TryGetValue(name, out state) && state.enabled;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState state = this[newName];
			state.clip = clip;
			if (clip != null)
			{
				if (clip.length > 0f) state.clipLength = clip.length;
				state.wrapMode = clip.wrapMode;
			}
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState state;
			return states.TryGetValue(name, out state) ? state.clip : null;
		}

		public bool Play()
		{
			if (clip == null) return false;
			if (GetClip(clip.name) == null) AddClip(clip, clip.name);
			return Play(clip.name);
		}

		/// <summary>
		/// This always returns true, even for a name with no clip, where Unity returns false.
		/// </summary>
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			foreach (AnimationState s in states.Values)
				if (s != state && s.layer == state.layer) StopState(s);
			state.enabled = true;
			return true;
		}

		/// <summary>
		/// CrossFade switches at once and ignores fadeLength.
		/// </summary>
		public void CrossFade(string animation) => Play(animation);

		public void CrossFade(string animation, float fadeLength) => Play(animation);

		/// <summary>
		/// No weight is kept. A positive target only enables the state, and zero or less stops and
		/// rewinds it, with no fade.
		/// </summary>
		public void Blend(string animation, float targetWeight)
		{
			AnimationState state = this[animation];
			if (targetWeight > 0f) state.enabled = true;
			else StopState(state);
		}

		public void Rewind(string name) => this[name].time = 0f;

		public void Stop()
		{
			foreach (AnimationState s in states.Values) StopState(s);
		}

		static void StopState(AnimationState s)
		{
			s.enabled = false;
			s.time = 0f;
		}

		public IEnumerator GetEnumerator() => new List<AnimationState>(states.Values).GetEnumerator();

		void Start()
		{
			if (playAutomatically && clip != null && !isPlaying) Play();
		}

		void Update()
		{
			float dt = Time.deltaTime;
			foreach (AnimationState s in states.Values)
			{
				if (!s.enabled) continue;
				float len = s.clipLength;
				s.time += dt * s.speed;
				if (s.wrapMode == WrapMode.Loop)
				{
					if (len > 0f) s.time = Mathf.Repeat(s.time, len);
				}
				else if (s.wrapMode == WrapMode.ClampForever)
				{
					if (s.time > len) s.time = len;
					if (s.time < 0f) s.time = 0f;
				}
				else if ((s.speed >= 0f && s.time >= len) || (s.speed < 0f && s.time <= 0f))
				{
					StopState(s);
				}
			}
		}
	}
}
