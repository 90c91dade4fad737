// Stand-in for UnityEngine.CharacterController (Unity engine): Move moves the transform by the motion given
// (there is nothing to collide with); isGrounded stays false unless the host or a test sets it.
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
		public CollisionFlags collisionFlags { get; private set; }
		bool hasGround, moved;
		float groundHeight;
		Vector3 lastPosition;

		public bool isGrounded
		{
			get { return hasGround && transform.position.y <= groundHeight + 0.001f; }
			set { hasGround = value; if (value) groundHeight = transform.position.y; }
		}

		public CollisionFlags Move(Vector3 motion)
		{
			if (enabled) {
				Vector3 p = transform.position;
				if (hasGround && (!moved || p != lastPosition)) groundHeight = p.y;
				p += motion;
				if (hasGround && p.y < groundHeight) p.y = groundHeight;
				transform.position = p;
				lastPosition = p;
				moved = true;
			}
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
