// Stand-in for UnityEngine.CameraClearFlags (Unity engine): what a camera clears before drawing (stored only).
namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		Depth = 3
	}
}
