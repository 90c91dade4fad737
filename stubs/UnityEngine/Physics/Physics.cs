// Stand-in for UnityEngine.Physics (Unity engine): a plain world of boxes, not a physics engine. Queries answer from
// the world bounds of the enabled colliders of active objects whose layer is in the mask, nearest hit first;
// triggers are hit (Unity's default). Sphere and capsule casts are rays against the boxes grown by the shape; an
// overlap is a sphere against the boxes. Each frame, after FixedUpdate, step() moves the non-kinematic rigidbodies
// by their velocity (and gravity), sends OnCollisionEnter when a moving body's collider meets a solid one (and rests
// it on that one's top when it comes down on it), and OnTriggerEnter/Stay/Exit to both objects of a trigger and a
// collider of an object with a CharacterController or Rigidbody that overlap. No solver, friction or rotation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		const int DefaultRaycastLayers = -5;
		static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		static HashSet<(Collider, Collider)> triggerPairs = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> collisionPairs = new HashSet<(Collider, Collider)>();

		// the colliders and bodies of the scene's objects, found again after objects or components are added
		static List<Collider> knownColliders;
		static List<Rigidbody> knownBodies;

		internal static void changed() { knownColliders = null; }

		internal static void reset() { triggerPairs.Clear(); collisionPairs.Clear(); changed(); }

		static void find()
		{
			if (knownColliders != null) return;
			knownColliders = new List<Collider>();
			knownBodies = new List<Rigidbody>();
			foreach (GameObject go in Engine.sceneObjectsSnapshot())
				foreach (Component c in go.components) {
					if (c is Collider col) knownColliders.Add(col);
					if (c is Rigidbody rb) knownBodies.Add(rb);
				}
		}

		// the enabled colliders of active scene objects on the mask's layers
		internal static List<Collider> colliders(int layerMask)
		{
			find();
			List<Collider> list = new List<Collider>();
			foreach (Collider c in knownColliders)
				if (!c.destroyed && c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.gameObject.activeInHierarchy) list.Add(c);
			return list;
		}

		static float axis(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

		// Slab test: where a ray from o along the unit direction d enters the box within maxDistance, and the face's
		// normal. A ray that starts inside the box doesn't enter it.
		internal static bool enter(Bounds b, Vector3 o, Vector3 d, float maxDistance, out float distance, out Vector3 normal)
		{
			float tMin = float.NegativeInfinity, tMax = maxDistance;
			int face = -1;
			distance = 0f;
			normal = Vector3.zero;
			for (int i = 0; i < 3; i++) {
				float oi = axis(o, i), di = axis(d, i), lo = axis(b.min, i), hi = axis(b.max, i);
				if (Math.Abs(di) < 1e-9f) {
					if (oi < lo || oi > hi) return false;
					continue;
				}
				float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > tMin) { tMin = t1; face = i; }
				if (t2 < tMax) tMax = t2;
			}
			if (face < 0 || tMin < 0f || tMin > tMax) return false;
			distance = tMin;
			float s = axis(d, face) > 0f ? -1f : 1f;
			normal = new Vector3(face == 0 ? s : 0f, face == 1 ? s : 0f, face == 2 ? s : 0f);
			return true;
		}

		// A box moved along a ray: the colliders it meets, nearest first; with all, those it starts in at distance 0.
		static List<RaycastHit> cast(Vector3 origin, Vector3 grow, Vector3 direction, float maxDistance, int layerMask, bool all)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 d = direction.normalized;
			foreach (Collider c in colliders(layerMask)) {
				Bounds b = c.bounds;
				b.extents = b.extents + grow;
				float distance;
				Vector3 normal;
				if (!enter(b, origin, d, maxDistance, out distance, out normal)) {
					if (!all || !b.Contains(origin)) continue;
					normal = -d;
				}
				hits.Add(new RaycastHit { collider = c, point = c.ClosestPointOnBounds(origin + d * distance), normal = normal, distance = distance });
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}

		static bool first(List<RaycastHit> hits, out RaycastHit hitInfo)
		{
			hitInfo = hits.Count > 0 ? hits[0] : default(RaycastHit);
			return hits.Count > 0;
		}

		// a capsule's box half-size beyond its axis' middle
		static Vector3 capsule(Vector3 point1, Vector3 point2, float radius)
		{
			Vector3 h = (point2 - point1) * 0.5f;
			return new Vector3(Math.Abs(h.x) + radius, Math.Abs(h.y) + radius, Math.Abs(h.z) + radius);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return cast(origin, Vector3.zero, direction, maxDistance, layerMask, false).Count > 0;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return first(cast(origin, Vector3.zero, direction, maxDistance, layerMask, false), out hitInfo);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return first(cast(origin, Vector3.one * radius, direction, maxDistance, layerMask, false), out hitInfo);
		}

		public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return first(cast((point1 + point2) * 0.5f, capsule(point1, point2, radius), direction, maxDistance, layerMask, false), out hitInfo);
		}

		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return cast(origin, Vector3.one * radius, direction, maxDistance, layerMask, true).ToArray();
		}

		public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return cast((point1 + point2) * 0.5f, capsule(point1, point2, radius), direction, maxDistance, layerMask, true).ToArray();
		}

		public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
		{
			return OverlapSphere(position, radius, layerMask).Length > 0;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
		{
			List<Collider> list = new List<Collider>();
			foreach (Collider c in colliders(layerMask))
				if (c.bounds.SqrDistance(position) <= radius * radius) list.Add(c);
			return list.ToArray();
		}

		static bool overlap(Bounds a, Bounds b)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
		}

		static bool moves(Collider c) { return c.GetComponent<CharacterController>() != null || c.GetComponent<Rigidbody>() != null; }

		// ---------------------------------------------------------------- the frame's step (Engine.Frame)

		internal static void step(float dt)
		{
			List<Collider> all = colliders(-1);
			HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
			foreach (Rigidbody rb in knownBodies.ToArray()) {
				GameObject go = rb.gameObject;
				if (rb.destroyed || rb.isKinematic || rb.IsSleeping() || !go.activeInHierarchy) continue;
				if (rb.useGravity) rb.velocity = rb.velocity + gravity * dt;
				Collider own = go.GetComponent<Collider>();
				float middle = own != null ? own.bounds.center.y : 0f;
				go.transform.position = go.transform.position + rb.velocity * dt;
				if (own == null || own.isTrigger || !all.Contains(own)) continue;
				Bounds ownBox = own.bounds;
				foreach (Collider c in all) {
					if (c.isTrigger || c.transform.root == go.transform.root || !overlap(ownBox, c.bounds)) continue;
					touching.Add((own, c));
					if (!collisionPairs.Contains((own, c))) {
						go.SendMessage("OnCollisionEnter", new Collision { gameObject = c.gameObject }, SendMessageOptions.DontRequireReceiver);
						c.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = go }, SendMessageOptions.DontRequireReceiver);
					}
					float top = c.bounds.max.y;
					if (middle >= top && rb.velocity.y <= 0f) {     // came down on it: rests on its top
						go.transform.position = go.transform.position + new Vector3(0f, top - own.bounds.min.y, 0f);
						rb.velocity = new Vector3(rb.velocity.x, 0f, rb.velocity.z);
					}
				}
			}
			collisionPairs = touching;

			// each collider's box once, and whether a controller or body moves it
			Bounds[] box = new Bounds[all.Count];
			bool[] moving = new bool[all.Count];
			for (int i = 0; i < all.Count; i++) {
				box[i] = all[i].bounds;
				moving[i] = moves(all[i]);
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++) {
				if (!all[i].isTrigger) continue;
				for (int j = 0; j < all.Count; j++)
					if ((moving[i] || moving[j]) && overlap(box[i], box[j]) && all[j].transform.root != all[i].transform.root && !now.Contains((all[j], all[i])))
						now.Add((all[i], all[j]));
			}
			foreach ((Collider a, Collider b) in now) {
				string message = triggerPairs.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
				a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
				b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
			}
			foreach ((Collider a, Collider b) in triggerPairs)
				if (!now.Contains((a, b))) {      // parted, or one is disabled or gone (an inactive object gets no message)
					a.gameObject.SendMessage("OnTriggerExit", b, SendMessageOptions.DontRequireReceiver);
					b.gameObject.SendMessage("OnTriggerExit", a, SendMessageOptions.DontRequireReceiver);
				}
			triggerPairs = now;
		}
	}
}
