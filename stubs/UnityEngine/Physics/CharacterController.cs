// Stand-in for UnityEngine.CharacterController and ControllerColliderHit (Unity engine): Move moves the transform
// by the motion given (there is nothing to collide with). isGrounded is false unless the host or a test sets it;
// a grounded controller stands on ground, so it is not moved down.
using System;

namespace UnityEngine
{
	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Below = 4 }

	public class CharacterController : Collider
	{
		public Vector3 center { get; set; }
		public float height { get; set; } = 2f;
		public float radius { get; set; } = 0.5f;
		public bool isGrounded { get; set; }
		public CollisionFlags collisionFlags { get; private set; }

		public CollisionFlags Move(Vector3 motion)
		{
			if (isGrounded && motion.y < 0f) motion.y = 0f;
			if (enabled) transform.position = transform.position + motion;
			collisionFlags = isGrounded ? CollisionFlags.Below : CollisionFlags.None;
			return collisionFlags;
		}

		internal override void GetLocalBox(out Vector3 c, out Vector3 s)
		{
			c = center;
			s = new Vector3(2f * radius, Math.Max(height, 2f * radius), 2f * radius);
		}
	}

	public class ControllerColliderHit
	{
		public GameObject gameObject { get; set; }
		public Vector3 normal { get; set; }
	}
}
