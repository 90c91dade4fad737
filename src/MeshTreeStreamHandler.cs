/*
 * Told by the mesh-tree streamer (MeshTree, MeshTreeNode) when a node comes into or goes out of the
 * active radius and when a node's mesh infos have been read.
 */
using UnityEngine;

public interface MeshTreeStreamHandler
{
	void onBecameActive(MeshTreeNode node);
	void onBecameInactive(MeshTreeNode node);
	void onNodeMeshInfoLoaded(NodeMeshInfo[] meshes);
}
