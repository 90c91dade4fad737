// Stand-in for UnityEngine.NavMesh, NavMeshPath and NavMeshHit (Unity engine): with nothing to collide with,
// the world is open ground, so the path between two points is the straight line between them.
namespace UnityEngine
{
	public static class NavMesh
	{
		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
		{
			path.corners = new Vector3[] { sourcePosition, targetPosition };
			return true;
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
