/*
 * Makes heavy footsteps for the actor given to init. Each frame it decides whether the actor is
 * stepping, then waits until enough time and distance have passed since the last step. On ground
 * contact it plays the sound, shakes the camera and spawns a pooled particle.
 */
using UnityEngine;

public class FootstepBig : MonoBehaviour
{
	public GameObject prefabParticle;
	protected float timeLastStep;
	protected bool playFootsteps;
	protected RaycastHit hitInfo;
	protected Vector3 lastSoundPos;
	protected bool readyToStep;

    protected Transform myTransform;
    protected GameActor actor;

    public float moveSpeedScaleThreshold=0.05f;
	public float minMoveDist=4.0f;
	public float minInterval=1.0f;
	public Vector2 camShake=new Vector2(0.1f, 0.3f);
	public float distance=0.5f;
	public bool requireMoving=true;

    void Awake() {
		myTransform = transform;
    }

    public void init(GameActor actor) {
        this.actor = actor;
    }
	
	void Update()
	{
		if(actor == null)
			return;
		
		playFootsteps=false;
		
		// With requireMoving off, steps fire on time and distance alone.
		if(!requireMoving)
		{
			playFootsteps = true;
		}
		else if(actor.moveStateBase==Actor.MoveState.MOVE_FORWARD && actor.moveSpeedScale>=moveSpeedScaleThreshold) {
            if(actor.getCharacterController().isGrounded)
            {
				playFootsteps=true;
			}
        }

		if(!playFootsteps) {
			return;
        }

		
		// accumulate to create a step
		if(!readyToStep) {
			// The defaults need over 1 second and over 4 units since the last step; both start
			// from time zero and the origin.
			if(Time.time-timeLastStep>minInterval && Vector3.Distance(lastSoundPos, myTransform.position)>minMoveDist) {
				readyToStep=true;
			}
		}
		
		if(!readyToStep) {
			return;
		}
		
		// If the short downward ray misses, readiness stays latched, and the step fires on the
		// first frame this point is within distance of the world ground.
		if(Physics.Raycast(myTransform.position, -Vector3.up, distance, MyGameMgr.layerMaskWorld)) {
			GetComponent<AudioSource>().Play();
			CameraMgr.instance.shakeCamera(myTransform.position, camShake.x, camShake.y);
			
			// create particle
			if(prefabParticle!=null) {
				GameObject particle=ObjectPoolMgr.instance.retrieveAutoObject(prefabParticle);
				particle.transform.position=myTransform.position;
                ObjectPoolMgr.instance.returnObject(particle, 2.0f, 1.0f);
			}
			
			lastSoundPos=myTransform.position;
			readyToStep=false;
			timeLastStep=Time.time;
		}
	}
	
	void OnDrawGizmosSelected()
	{
		Gizmos.color=Color.yellow;
		Gizmos.DrawLine(transform.position, transform.position+-distance*Vector3.up);
	}
}
