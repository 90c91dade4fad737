/*
 * Comparer that puts transforms with renderers first, ordered nearest first by squared distance
 * from their renderer bounds to a fixed point; transforms without renderers go last and compare as
 * equal to each other.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

///////////////////////////////////////////////////////////
public class NodeStreamSorter : IComparer<Transform>
{
	protected Vector3 pos;
	
	///////////////////////////////////////////////////////////
	public NodeStreamSorter(Vector3 sortPos)
	{
		pos = sortPos;
	}
	
	///////////////////////////////////////////////////////////
	public int Compare(Transform t1, Transform t2)
	{
		if (t1.gameObject.GetComponent<Renderer>() == null) {
			if(t2.gameObject.GetComponent<Renderer>() == null) {
				return 0;
			} else {
				return 1;
			}
		} else {
			if(t2.gameObject.GetComponent<Renderer>() == null) {
				return -1;
			}
		}
		// SqrDistance is zero for a point inside the bounds, so objects enclosing the point sort
		// as closest.
		float dist1 = t1.gameObject.GetComponent<Renderer>().bounds.SqrDistance(pos);
		float dist2 = t2.gameObject.GetComponent<Renderer>().bounds.SqrDistance(pos);
		if (dist1 > dist2) {
			return 1;
		} else if (dist1 < dist2) {
			return -1;
		} else {
			return 0;
		}
	}
}
