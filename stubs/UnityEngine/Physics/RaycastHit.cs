// Stand-in for UnityEngine.RaycastHit (Unity engine): what a cast hit (Physics fills it in).
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider { get; set; }
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
	}
}
