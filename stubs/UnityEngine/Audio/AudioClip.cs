// Stand-in for UnityEngine.AudioClip (Unity engine): a blank sound, 0 seconds long.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length => 0f;
	}
}
