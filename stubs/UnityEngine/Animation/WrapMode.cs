// Stand-in for UnityEngine.WrapMode (Unity engine): how an animation state behaves at the end of its clip.
namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, ClampForever = 8 }
}
