// Stand-in for UnityEngine.Renderer and its mesh/skinned/trail kinds (Unity engine): draws nothing, keeps its
// materials. As in Unity, `material`/`materials` hand out this renderer's own copies of the shared materials
// (made on first access; a blank Material if it has none), `sharedMaterial(s)` the assets themselves.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public bool castShadows { get; set; } = true;
		Material[] mats = new Material[0];
		int matsOwner;

		public Material sharedMaterial
		{
			get => mats.Length > 0 ? mats[0] : null;
			set => sharedMaterials = WithFirst(mats, value);
		}

		public Material[] sharedMaterials
		{
			get => (Material[])mats.Clone();
			set
			{
				mats = value == null ? new Material[0] : (Material[])value.Clone();
				matsOwner = 0;
			}
		}

		public Material material
		{
			get => OwnMaterials()[0];
			set => materials = WithFirst(mats, value);
		}

		public Material[] materials
		{
			get => (Material[])OwnMaterials().Clone();
			set
			{
				mats = value == null ? new Material[0] : (Material[])value.Clone();
				matsOwner = GetInstanceID();
			}
		}

		// A box around the transform: the mesh filter's mesh bounds where there is one, else a point.
		public Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				Mesh mesh = filter != null ? filter.sharedMesh : null;
				if (mesh == null) return new Bounds(transform.position, Vector3.zero);
				return Collider.WorldBounds(transform, mesh.bounds.center, mesh.bounds.size);
			}
		}

		Material[] OwnMaterials()
		{
			int id = GetInstanceID();
			if (matsOwner != id || mats.Length == 0)
			{
				Material[] own = new Material[Math.Max(1, mats.Length)];
				for (int i = 0; i < mats.Length; i++) own[i] = mats[i] == null ? null : new Material(mats[i]);
				if (own[0] == null) own[0] = new Material();
				mats = own;
				matsOwner = id;
			}
			return mats;
		}

		static Material[] WithFirst(Material[] source, Material first)
		{
			Material[] result = new Material[Math.Max(1, source.Length)];
			Array.Copy(source, result, source.Length);
			result[0] = first;
			return result;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
	}
}
