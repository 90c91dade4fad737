/*
 * Counters filled by MeshTreeNode.getStats, starting at zero, with a one-line summary for logging.
 */
using UnityEngine;

////////////////////////////////////////////////////////////////
public class MeshTreeNodeStats
{
	public int leafNodeCount = 0;
	public int totalMeshCount = 0;
	
	public MeshTreeNodeStats() {
	}
	
	/////////////////////////////////////////////////////////////
	public override string ToString () {
		return "MeshTreeNodeStats - LeafNodes: " + leafNodeCount + ", TotalMeshes: " + totalMeshCount;
	}	
}
