// Stand-in for UnityEngine.NavMesh, NavMeshPath and NavMeshHit (Unity engine): there is no baked navigation
// mesh, so no path is ever found and callers fall back to seeking directly.
namespace UnityEngine
{
	public static class NavMesh
	{
		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
		{
			path.corners = new Vector3[0];
			return false;
		}
	}

	public sealed class NavMeshPath
	{
		public Vector3[] corners { get; internal set; } = new Vector3[0];
	}

	public struct NavMeshHit
	{
	}
}
