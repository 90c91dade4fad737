// Stand-in for UnityEngine.AudioClip (Unity engine): a blank sound; its length is 0 unless the stand-in that made it says otherwise.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}
}
