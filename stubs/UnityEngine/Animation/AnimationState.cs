// Stand-in for UnityEngine.AnimationState (Unity engine): one named state of a legacy Animation; its time is advanced by Animation.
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

		internal AnimationState Copy() => (AnimationState)MemberwiseClone();
	}
}
