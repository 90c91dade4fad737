/*
 * Told by the quad-tree streamer (QuadTreeStream, QuadNode) when a node comes into or goes out of the
 * active radius and when a node's mesh instances have been read. DetailPack implements it.
 */
using UnityEngine;

public interface QuadTreeStreamHandler
{
	void onBecameActive(QuadNode node);
	void onBecameInactive(QuadNode node);
	void onMeshInstancesLoaded(MeshInstance[] meshInstances);
}
