// Stand-in for UnityEngine.Collider and its box/capsule/mesh kinds (Unity engine): inert shapes. Their bounds
// are a box at the transform (sized from the shape's own settings where it has them); nothing collides.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		public Bounds bounds
		{
			get
			{
				Vector3 center, size;
				GetLocalBox(out center, out size);
				return WorldBounds(transform, center, size);
			}
		}

		internal virtual void GetLocalBox(out Vector3 center, out Vector3 size)
		{
			center = Vector3.zero;
			size = Vector3.zero;
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			Bounds b = bounds;
			Vector3 min = b.min, max = b.max;
			return new Vector3(Math.Clamp(position.x, min.x, max.x), Math.Clamp(position.y, min.y, max.y), Math.Clamp(position.z, min.z, max.z));
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default(RaycastHit);
			return false;
		}

		// World-space axis-aligned box around a local box (center, size) of the transform t.
		internal static Bounds WorldBounds(Transform t, Vector3 center, Vector3 size)
		{
			Vector3 e = size * 0.5f;
			Bounds b = new Bounds(t.TransformPoint(center - e), Vector3.zero);
			for (int i = 1; i < 8; i++)
				b.Encapsulate(t.TransformPoint(center + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
			return b;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; }

		internal override void GetLocalBox(out Vector3 c, out Vector3 s)
		{
			c = Vector3.zero;
			s = size;
		}
	}

	// A line of the given height through the transform (no radius is set by the game).
	public class CapsuleCollider : Collider
	{
		public float height { get; set; }

		internal override void GetLocalBox(out Vector3 c, out Vector3 s)
		{
			c = Vector3.zero;
			s = new Vector3(0f, height, 0f);
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
	}
}
