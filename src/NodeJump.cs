using UnityEngine;

public class NodeJump : MonoBehaviour 
{
	public float minMoveDot = 0f; // amount of dot for jump to count
	
	
	// Use this for initialization
	void Start () 
	{
	}
	
	void OnTriggerEnter(Collider other)
	{
		print("node jump enter: " + other.gameObject.name);
		checkJump(other);
	}
	
	protected void checkJump(Collider other)
	{
		GameActor actor = other.GetComponent<GameActor>();
		if (actor == null) {
			return;
		}
		
		// we only want to worry about non-characters
		if (actor.isPlayer()) {
			return;
		}
		
		// only jump if last move dir is similar to our forward
		if (actor.getCharacterController().isGrounded) 
		{
			print ("node jump ground: " + other.gameObject.name);
			Debug.DrawRay(actor.myTransform.position, actor.myTransform.forward);
			if (Vector3.Dot(actor.myTransform.forward, this.transform.forward) >= minMoveDot) {
				print ("node jump starting jump: " + other.gameObject.name);
				actor.startJump(this.transform.forward);
			}
			else {
				print ("node jump dot failed: " + other.gameObject.name + " : " + Vector3.Dot(actor.moveDir, this.transform.forward));
			}
		}	
	}
	
	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.white;
		Gizmos.DrawRay(this.transform.position, 2f * this.transform.forward);
	}
}
