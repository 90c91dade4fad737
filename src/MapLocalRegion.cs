/*
 * A trigger region for the local map. When the player enters, it sets the overlay's texture, group
 * and current region. It then records the player's position every 0.5 s while the player is inside
 * its collider bounds, until the player exits.
 */
using System;
using UnityEngine;

public class MapLocalRegion : MonoBehaviour 
{
	public Texture tex;
	public string groupId;
	
	public Vector3 playerWorldPos;
	
	protected GuiMapLocalOverlay localMap;
	
	// Use this for initialization
	void Start () 
	{
		localMap = (GuiMapLocalOverlay)FindObjectOfType(typeof(GuiMapLocalOverlay));
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer != MyGameMgr.LAYER_PLAYER) {
			return;
		}
		
		// paint the map window
		localMap.mapElem.GetComponent<Renderer>().material.mainTexture = tex;
		localMap.groupId = groupId;
		localMap.setCurrentRegion(this);
		// Each entry schedules another repeat. CancelInvoke on exit stops all invokes on this
		// component.
		InvokeRepeating("updateMapPos", 0.5f, 0.5f);
	}
	
	public void updateMapPos()
	{
		
		if (GetComponent<Collider>().bounds.Contains(GameActorPlayer.instance.myTransform.position)) {
			playerWorldPos = GameActorPlayer.instance.myTransform.position;
		}
	}
	
	public virtual bool calcMapPos(bool isPlayer, Vector3 pos, out Vector2 mapPos)
	{		
		if (GetComponent<Collider>().bounds.Contains(pos)) {
			mapPos = Vector2.zero;
			// Positions are normalised over the bounds on world X and Z. With min.x 10 and size.x
			// 20, a pos.x of 15 gives 0.25.
			mapPos.x = (pos.x - GetComponent<Collider>().bounds.min.x) / GetComponent<Collider>().bounds.size.x;
			mapPos.y = (pos.z - GetComponent<Collider>().bounds.min.z) / GetComponent<Collider>().bounds.size.z;
			return true;
		}
		
		mapPos = Vector2.zero;
		return false;
	}
	
	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.layer != MyGameMgr.LAYER_PLAYER) {
			return;
		}
		
		CancelInvoke();
	}
}
