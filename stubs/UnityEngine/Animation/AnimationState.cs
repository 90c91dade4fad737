// Stand-in for UnityEngine.AnimationState (Unity engine): one named state of a legacy Animation; its time is advanced by Animation.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationState
	{
		public string name;
		public int layer;
		public float speed = 1f;
		public float time;
		public WrapMode wrapMode;
		public bool enabled;
		internal AnimationClip clip;
		internal float clipLength = 1f;

		public float length => clipLength;

		public float normalizedTime
		{
			get => clipLength > 0f ? time / clipLength : 0f;
			set => time = value * clipLength;
		}

		internal List<Transform> mixingTransforms = new List<Transform>();

		// Inert: kept, blends nothing.
		public void AddMixingTransform(Transform mix) => mixingTransforms.Add(mix);

		internal AnimationState Copy()
		{
			AnimationState copy = (AnimationState)MemberwiseClone();
			copy.mixingTransforms = new List<Transform>(mixingTransforms);
			return copy;
		}
	}
}
