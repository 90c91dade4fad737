// Stand-in for UnityEngine.Collision and ContactPoint (Unity engine): what OnCollisionEnter receives; the inert
// physics sends none, a host or test that plays the engine's part fills one in.
namespace UnityEngine
{
	public struct ContactPoint
	{
	}

	public class Collision
	{
		public GameObject gameObject { get; set; }
		public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
	}
}
