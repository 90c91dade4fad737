// Stand-in for UnityEngine.Bounds (Unity engine): axis-aligned bounding box (center and extents).
namespace UnityEngine
{
	public struct Bounds
	{
		Vector3 m_Center;
		Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size) { m_Center = center; m_Extents = size * 0.5f; }

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 extents { get { return m_Extents; } set { m_Extents = value; } }
		public Vector3 size { get { return m_Extents * 2f; } set { m_Extents = value * 0.5f; } }
		public Vector3 min { get { return m_Center - m_Extents; } set { SetMinMax(value, max); } }
		public Vector3 max { get { return m_Center + m_Extents; } set { SetMinMax(min, value); } }

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			m_Extents = (max - min) * 0.5f;
			m_Center = min + m_Extents;
		}

		public void Encapsulate(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			SetMinMax(new Vector3(System.Math.Min(lo.x, point.x), System.Math.Min(lo.y, point.y), System.Math.Min(lo.z, point.z)),
				new Vector3(System.Math.Max(hi.x, point.x), System.Math.Max(hi.y, point.y), System.Math.Max(hi.z, point.z)));
		}

		public void Encapsulate(Bounds bounds)
		{
			Encapsulate(bounds.center - bounds.extents);
			Encapsulate(bounds.center + bounds.extents);
		}

		public bool Contains(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
		}

		public float SqrDistance(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			float dx = point.x < lo.x ? lo.x - point.x : (point.x > hi.x ? point.x - hi.x : 0f);
			float dy = point.y < lo.y ? lo.y - point.y : (point.y > hi.y ? point.y - hi.y : 0f);
			float dz = point.z < lo.z ? lo.z - point.z : (point.z > hi.z ? point.z - hi.z : 0f);
			return dx * dx + dy * dy + dz * dz;
		}

		public override string ToString() { return "Center: " + m_Center + ", Extents: " + m_Extents; }
	}
}
