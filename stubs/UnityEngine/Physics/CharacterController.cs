// Stand-in for UnityEngine.CharacterController and ControllerColliderHit (Unity engine): Move slides the
// controller's box (center, height, radius) over the solid colliders of other objects: a side move stops at the
// first collider it runs into that is higher than the step offset (CollisionFlags.Sides); then it stands on the
// top of the highest collider under its centre that it reaches (CollisionFlags.Below, isGrounded), else it moves
// up or falls freely. A collider it runs into, and the ground it lands on, is sent as OnControllerColliderHit to
// the controller's object (standing on, it is not run into again).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Below = 4 }

	public class CharacterController : Collider
	{
		const float stepOffset = 0.3f;

		public Vector3 center { get; set; }
		public float height { get; set; } = 2f;
		public float radius { get; set; } = 0.5f;
		public bool isGrounded { get; private set; }
		public CollisionFlags collisionFlags { get; private set; }

		public CollisionFlags Move(Vector3 motion)
		{
			if (!enabled) return CollisionFlags.None;
			List<ControllerColliderHit> hits = new List<ControllerColliderHit>();
			List<Collider> others = new List<Collider>();
			foreach (Collider c in Physics.colliders(-1))
				if (!c.isTrigger && c.transform.root != transform.root) others.Add(c);
			Bounds box = bounds;
			float foot = box.min.y;
			CollisionFlags flags = CollisionFlags.None;

			// sideways, up to the first wall
			Vector3 side = new Vector3(motion.x, 0f, motion.z);
			float length = side.magnitude, allowed = length;
			ControllerColliderHit wall = null;
			if (length > 0f)
				foreach (Collider c in others) {
					Bounds o = c.bounds;
					if (o.max.y <= foot + stepOffset || o.min.y >= box.max.y) continue;
					Bounds grown = new Bounds(new Vector3(o.center.x, box.center.y, o.center.z), new Vector3(o.size.x + box.size.x, 1f, o.size.z + box.size.z));
					float distance;
					Vector3 normal;
					if (Physics.enter(grown, box.center, side / length, allowed, out distance, out normal)) {
						allowed = distance;
						wall = new ControllerColliderHit { gameObject = c.gameObject, normal = normal };
					}
				}
			Vector3 pos = transform.position;
			if (wall != null) {
				pos = pos + side * (Math.Max(0f, allowed - 0.001f) / length);
				flags |= CollisionFlags.Sides;
			}
			else pos = pos + side;

			// then down onto the ground, or up
			Vector3 at = box.center + (pos - transform.position);
			float ground = float.NegativeInfinity;
			Collider under = null;
			foreach (Collider c in others) {
				Bounds o = c.bounds;
				if (o.max.y <= foot + stepOffset && o.max.y > ground && at.x >= o.min.x && at.x <= o.max.x && at.z >= o.min.z && at.z <= o.max.z) {
					ground = o.max.y;
					under = c;
				}
			}
			if (under != null && foot + motion.y <= ground) {
				pos.y += ground - foot;
				flags |= CollisionFlags.Below;
				if (!isGrounded) hits.Add(new ControllerColliderHit { gameObject = under.gameObject, normal = Vector3.up });
			}
			else pos.y += motion.y;
			if (wall != null) hits.Add(wall);

			transform.position = pos;
			collisionFlags = flags;
			isGrounded = (flags & CollisionFlags.Below) != 0;
			foreach (ControllerColliderHit hit in hits) gameObject.SendMessage("OnControllerColliderHit", hit, SendMessageOptions.DontRequireReceiver);
			return flags;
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
