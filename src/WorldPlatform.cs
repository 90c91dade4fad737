/*
 * Moving platform that carries the actors standing in its trigger. Actors on the player, enemy or
 * friendly layers join a list on entry and leave it on exit. Each LateUpdate it first follows an
 * optional physics body (objTrackPhysics) while that body is awake. It then moves every listed
 * actor by the platform's own displacement and turns them by its change in yaw. Entering can also
 * push objActorLandForce down and kick the tracked body forward.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldPlatform : GameBehaviourPersistent 
{
    public GameObject objTrackPhysics;
    public GameObject objActorLandForce;

    public bool activateOnEnter = true;
    public float activateForce = 3.0f;
    public bool followMoveDirection = true;

    private Transform myTransform;

    private Vector3 lastPos;
    private Vector3 posDelta;

    private float lastY;
    private float deltaY;

    protected Vector3 lastPosTrackObject;


    // Use this for initialization
    void Awake () 
	{
        myTransform = transform;

        if (objTrackPhysics != null)
        {
            lastPosTrackObject = objTrackPhysics.transform.position;
            // The tracked body stays still until an entry impulse wakes it.
            objTrackPhysics.GetComponent<Rigidbody>().Sleep();
        }
	}

    public override void onGameInit(InitLevel initLevel)
    {
        if (initLevel == InitLevel.THREE)
        {
            if (objTrackPhysics != null)
            {
                lastPosTrackObject = objTrackPhysics.transform.position;
            }
            // Baselines for the per-frame deltas; LateUpdate measures movement and turn relative
            // to these.
            lastPos = myTransform.position;
            lastY = myTransform.rotation.eulerAngles.y;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer != MyGameMgr.LAYER_PLAYER && other.gameObject.layer != MyGameMgr.LAYER_ENEMY
            && other.gameObject.layer != MyGameMgr.LAYER_FRIENDLY)
        {
            return;
        }

        GameActor actor = other.GetComponent<GameActor>();
        if (actor == null)
        {
            return;
        }

        if (!listGameActors.Contains(actor))
        {
            listGameActors.Add(actor);
        }

        if (objActorLandForce != null)
        {
            objActorLandForce.GetComponent<Rigidbody>().AddForce(-5.0f * Vector3.up, ForceMode.Impulse);
        }

        if (activateOnEnter)
        {
            if (objTrackPhysics != null)
            {
                // Resetting the baseline before the kick makes the next delta start from where the
                // body was struck.
                lastPosTrackObject = objTrackPhysics.transform.position;
                objTrackPhysics.GetComponent<Rigidbody>().AddForce(myTransform.forward * activateForce, ForceMode.Impulse);
            }
        }
    }

    List<GameActor> listGameActors = new List<GameActor>();

    void OnTriggerExit(Collider other)
    {
        GameActor actor = other.GetComponent<GameActor>();
        if (actor == null)
        {
            return;
        }

        listGameActors.Remove(actor);
    }
	
	void LateUpdate () 
	{
        if (objTrackPhysics != null && !objTrackPhysics.GetComponent<Rigidbody>().IsSleeping())
        {
            // The platform copies the body's displacement and, with followMoveDirection, slerps
            // toward the travel direction at a rate of 3 per second.
            posDelta = objTrackPhysics.transform.position - lastPosTrackObject;
            lastPosTrackObject = objTrackPhysics.transform.position;
            if (posDelta != Vector3.zero)
            {
                myTransform.position += posDelta;

                if (followMoveDirection)
                {
                    myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(posDelta.normalized), 3.0f * Time.deltaTime);
                }
            }
        }

        // Measured after the tracking step so the carried actors get the full movement of this
        // frame.
        posDelta = myTransform.position - lastPos;
        lastPos = myTransform.position;
        if (posDelta != Vector3.zero)
        {
            foreach (GameActor actor in listGameActors)
            {
                actor.getCharacterController().Move(posDelta);
            }
        }

        // Yaw change since last frame with its sign inverted: turning from 10 to 15 degrees gives
        // deltaY -5, so actors are turned by +5 to match.
        deltaY = lastY - myTransform.rotation.eulerAngles.y;
        lastY = myTransform.rotation.eulerAngles.y;
        if (deltaY != 0 && listGameActors.Count > 0)
        {
            foreach (GameActor actor in listGameActors)
            {
                if (actor.isPlayer())
                {
                    // The player is turned through its look angle, while other actors orbit the
                    // platform's centre.
                    actor.asPlayer().getSwipeLook().modifyLookAngle(-deltaY);
                }
                else
                {
                    actor.myTransform.RotateAround(myTransform.position, Vector3.up, -deltaY);
                }
            }
        }
    }

}
