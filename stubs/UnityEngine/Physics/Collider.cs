// Stand-in for UnityEngine.Collider and its box/capsule/mesh kinds (Unity engine): shapes whose world bounds (an
// axis-aligned box around the shape at the transform) are what Physics queries, overlaps and the controller meet.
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
			float distance;
			Vector3 normal;
			bool hit = Physics.enter(bounds, ray.origin, ray.direction, maxDistance, out distance, out normal);
			hitInfo = hit ? new RaycastHit { collider = this, point = ray.origin + ray.direction * distance, normal = normal, distance = distance } : default(RaycastHit);
			return hit;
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
		public Vector3 size { get; set; } = Vector3.one;

		internal override void GetLocalBox(out Vector3 c, out Vector3 s)
		{
			c = Vector3.zero;
			s = size;
		}
	}

	// Upright, centred on the transform (Unity's default radius; the game sets neither).
	public class CapsuleCollider : Collider
	{
		public float height { get; set; }
		public float radius { get; set; } = 0.5f;

		internal override void GetLocalBox(out Vector3 c, out Vector3 s)
		{
			c = Vector3.zero;
			s = new Vector3(2f * radius, Math.Max(height, 2f * radius), 2f * radius);
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
	}
}
