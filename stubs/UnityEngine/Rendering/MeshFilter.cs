// Stand-in for UnityEngine.MeshFilter (Unity engine): holds the mesh a renderer would draw. Like Unity's,
// `mesh` hands out this filter's own copy of the shared mesh (made on first access), `sharedMesh` the asset.
namespace UnityEngine
{
	public class MeshFilter : Component
	{
		Mesh meshRef;
		int meshOwner;

		public Mesh sharedMesh
		{
			get => meshRef;
			set
			{
				meshRef = value;
				meshOwner = 0;
			}
		}

		public Mesh mesh
		{
			get
			{
				int id = GetInstanceID();
				if (meshOwner != id || meshRef == null)
				{
					meshRef = meshRef == null ? new Mesh() : new Mesh(meshRef);
					meshOwner = id;
				}
				return meshRef;
			}
			set
			{
				meshRef = value;
				meshOwner = GetInstanceID();
			}
		}
	}
}
