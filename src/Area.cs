/*
 * Marks a box-shaped trigger region with a cleared flag and draws its bounds in the editor as a
 * translucent red wire box.
 */
using UnityEngine;

public class Area : GameBehaviour
{
	public BoxCollider myBox;
	
	public bool isCleared;
	
	void Awake()
	{
		myBox = ( BoxCollider )GetComponent( typeof( BoxCollider ) );
		myBox.isTrigger = true;
	}
	
	void Start()
	{
	}

	void OnDrawGizmos()
	{
		Gizmos.color = new Color( 1f, 0f, 0f, .3f );
		Gizmos.DrawWireCube( transform.transform.position, GetComponent<Collider>().bounds.size );
	}
}
