/*
 * Maps positions through masterRegion instead of its own bounds. For the player,
 * tPlayerRegionPosition, when set, replaces the actual position. Without a master, it returns
 * false and a zero position.
 */
using UnityEngine;

public class MapLocalPosition : MapLocalRegion 
{
	public Transform tPlayerRegionPosition;
	public MapLocalRegion masterRegion;	// master region defining our area - needs to be first
	
	public override bool calcMapPos(bool isPlayer, Vector3 pos, out Vector2 mapPos)
	{
		if (masterRegion == null) {
			mapPos = Vector2.zero;
			return false;
		}
		
		if (isPlayer && tPlayerRegionPosition != null) {
			return masterRegion.calcMapPos(true, tPlayerRegionPosition.position, out mapPos);
		}
		
		return masterRegion.calcMapPos(false, pos, out mapPos);
	}
}
