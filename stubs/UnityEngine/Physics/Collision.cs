// Stand-in for UnityEngine.Collision and ContactPoint (Unity engine): what OnCollisionEnter receives (Physics.step
// sends it): the other object and one contact.
namespace UnityEngine
{
	public struct ContactPoint
	{
	}

	public class Collision
	{
		public GameObject gameObject { get; set; }
		public ContactPoint[] contacts { get; set; } = new ContactPoint[1];
	}
}
