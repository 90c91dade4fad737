/*
 * The local (area) map: the MapLocalRegion the player walks into paints its map on mapElem, sets groupId and
 * becomes the current region; the player marker is then kept at the player's place on that map (the region
 * turns the player's world position into map fractions).
 */
using UnityEngine;

public class GuiMapLocalOverlay : MonoBehaviour
{
	public string groupId;
	public GameObject mapElem;
	public Transform tPlayerMarker;
	protected MapLocalRegion currentRegion;

	public void setCurrentRegion(MapLocalRegion region)
	{
		currentRegion = region;
	}

	void LateUpdate()
	{
		if (currentRegion == null || tPlayerMarker == null)
			return;

		Vector2 mapPos;
		if (currentRegion.calcMapPos(true, currentRegion.playerWorldPos, out mapPos))
		{
			Bounds b = mapElem.GetComponent<Renderer>().bounds;
			tPlayerMarker.position = new Vector3(b.min.x + mapPos.x * b.size.x, b.min.y + mapPos.y * b.size.y, tPlayerMarker.position.z);
		}
	}
}
