// Stand-in for UnityEngine.Joint / CharacterJoint (Unity engine): stores its connection, constrains nothing.
namespace UnityEngine
{
	public class Joint : Component
	{
		public Rigidbody connectedBody { get; set; }
		public Vector3 axis { get; set; } = new Vector3(1f, 0f, 0f);
	}

	public class CharacterJoint : Joint
	{
	}
}
