/*
 * Starts or stops this object's AudioSource from the movement state an actor reports, so steps
 * sound only while the actor walks on ground.
 */
using UnityEngine;

public class Footstep : MonoBehaviour
{
	protected float timeLastStep;
	private bool playFootsteps;
	public float moveSpeedScaleThreshold=0.05f;

	void Start()
	{
	}
	
	// called by gameActor
	public void onMovement(Actor.MoveState moveState, float moveSpeedScale, bool grounded, bool sneaking, bool swimming, bool dead)
	{
		playFootsteps=false;
		
		// Any of the four move states counts once speed reaches the threshold and the actor is
		// grounded; sneaking, swimming or death override it.
		if(moveState==Actor.MoveState.MOVE_FORWARD || moveState==Actor.MoveState.MOVE_BACK || moveState==Actor.MoveState.STRAFE_LEFT || moveState==Actor.MoveState.STRAFE_RIGHT)
		{
			if(moveSpeedScale>=moveSpeedScaleThreshold)
			{
				if(grounded)
				{
					playFootsteps=true;
				}
			}
		}
		
		if(sneaking || swimming || dead)
		{
			playFootsteps=false;
		}
		
		if(playFootsteps)
		{
			if(!GetComponent<AudioSource>().isPlaying)
				GetComponent<AudioSource>().Play();
		}
		else
		{
			if(GetComponent<AudioSource>().isPlaying)
				GetComponent<AudioSource>().Stop();
		}
	}
}
