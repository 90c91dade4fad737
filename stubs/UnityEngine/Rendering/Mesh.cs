// Stand-in for UnityEngine.Mesh (Unity engine): stores vertices, uv, colours and triangles (per sub-mesh) and
// computes its bounds from the vertices; draws nothing. Array properties hand out and take copies, as Unity's do.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		Color[] cols = new Color[0];
		List<int[]> subMeshes = new List<int[]> { new int[0] };

		public Bounds bounds { get; set; }

		public Mesh()
		{
		}

		// The per-filter copy that MeshFilter.mesh hands out.
		internal Mesh(Mesh source)
		{
			name = source.name + " Instance";
			verts = source.verts;
			uvs = source.uvs;
			cols = source.cols;
			subMeshes = new List<int[]>(source.subMeshes);
			bounds = source.bounds;
		}

		public int vertexCount { get { return verts.Length; } }

		public Vector3[] vertices
		{
			get => (Vector3[])verts.Clone();
			set
			{
				verts = value == null ? new Vector3[0] : (Vector3[])value.Clone();
				// Bounds follow each vertex assignment here, whereas Unity recalculates them when
				// triangles are assigned.
				RecalculateBounds();
			}
		}

		public Vector2[] uv
		{
			get => (Vector2[])uvs.Clone();
			set => uvs = value == null ? new Vector2[0] : (Vector2[])value.Clone();
		}

		public Color[] colors
		{
			get => (Color[])cols.Clone();
			set => cols = value == null ? new Color[0] : (Color[])value.Clone();
		}

		public int[] triangles
		{
			get
			{
				List<int> all = new List<int>();
				foreach (int[] t in subMeshes) all.AddRange(t);
				return all.ToArray();
			}
			set
			{
				subMeshes = new List<int[]> { value == null ? new int[0] : (int[])value.Clone() };
			}
		}

		public int subMeshCount
		{
			get => subMeshes.Count;
			set
			{
				while (subMeshes.Count < value) subMeshes.Add(new int[0]);
				if (value >= 1 && subMeshes.Count > value) subMeshes.RemoveRange(value, subMeshes.Count - value);
			}
		}

		public void SetTriangles(int[] triangles, int submesh)
		{
			if (submesh >= subMeshes.Count) subMeshCount = submesh + 1;
			subMeshes[submesh] = triangles == null ? new int[0] : (int[])triangles.Clone();
		}

		public void Clear()
		{
			verts = new Vector3[0];
			uvs = new Vector2[0];
			cols = new Color[0];
			subMeshes = new List<int[]> { new int[0] };
			bounds = new Bounds();
		}

		public void RecalculateBounds()
		{
			if (verts.Length == 0)
			{
				bounds = new Bounds();
				return;
			}
			Bounds b = new Bounds(verts[0], Vector3.zero);
			foreach (Vector3 v in verts) b.Encapsulate(v);
			bounds = b;
		}

		/// <summary>
		/// Computes no normals, unlike Unity, which derives them from the triangles and vertices.
		/// </summary>
		public void RecalculateNormals()
		{
		}
	}
}
