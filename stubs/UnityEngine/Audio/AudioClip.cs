// Stand-in for UnityEngine.AudioClip (Unity engine): a blank sound of a short fixed length (1 second).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length => 1f;
	}
}
