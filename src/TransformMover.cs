/*
 * Walks an object in a coroutine toward a point on the horizontal plane, optionally turning to
 * face it first. It plays named looping animations for turning, moving and idling. configure adds
 * or reuses the component on a GameObject, copies the settings and starts the move at once. Each
 * animation name is checked with Util.isValid and skipped when that fails, so any of them can be
 * left out.
 */
using UnityEngine;
using System.Collections;

public class TransformMover : MonoBehaviour
{
    public static void configure(GameObject obj, Vector3 pos, float speed, bool faceDirFirst, string animTurn, string animMove, string animIdle)
    {
        TransformMover mover = obj.GetComponent<TransformMover>();
        if (mover == null)
            mover = obj.AddComponent<TransformMover>();

        mover.speed = speed;
        mover.faceDirFirst = faceDirFirst;
        mover.animTurn = animTurn;
        mover.animMove = animMove;
        mover.animIdle = animIdle;

        // Each call stops earlier moves on the same component before starting a new coroutine.
        mover.StopAllCoroutines();
        mover.startMove(pos);
    }

    public bool faceDirFirst = false;
    public float speed;

    public string animTurn;
    public string animMove;
    public string animIdle;

    protected Transform myTransform;

    void Awake()
    {
        myTransform = transform;
    }

    void Start()
    {
    }

    public void startMove(Vector3 pos)
    {
        StartCoroutine(doMove(pos));
    }

    IEnumerator doMove(Vector3 pos)
    {
        // The direction is flattened and fixed at the start, so the path is a straight line toward
        // pos that does not steer afterwards.
        Vector3 dir = pos - myTransform.position;
        dir.y = 0f;
        dir.Normalize();

        bool done = false;

        // turn first
        if (faceDirFirst)
        {
            if (Util.isValid(animTurn))
            {
                GetComponent<Animation>()[animTurn].layer = 1;
                GetComponent<Animation>()[animTurn].wrapMode = WrapMode.Loop;
            }

            while (!done)
            {
                // Turning ends when forward is within about eight degrees of dir (dot 0.99). At 60
                // fps the slerp factor of deltaTime times 8 is about 0.13, closing that share of
                // the remaining angle each frame.
                if (Vector3.Dot(myTransform.forward, dir) >= 0.99f)
                {
                    done = true;
                }

                else
                {
                    myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(dir), Time.deltaTime * 8f);
                    if (Util.isValid(animTurn))
                    {
                        GetComponent<Animation>().CrossFade(animTurn);
                    }
                }
                yield return null;
            }
        }

        if (Util.isValid(animMove))
        {
            GetComponent<Animation>()[animMove].layer = 1;
            GetComponent<Animation>()[animMove].wrapMode = WrapMode.Loop;
        }

        done = false;
        while (!done)
        {
            // Distance is measured horizontally along dir, matching the movement, and turns
            // negative once the object has passed pos.
            // Beyond 1 unit the object moves at full speed, between 1 and 0.3 at half speed, and
            // within 0.3 it stops.
            Vector3 toPos = pos - myTransform.position;
            toPos.y = 0f;
            float remaining = Vector3.Dot(toPos, dir);
            if (remaining > 1f)
            {
                // Example: speed 4 at 60 fps moves about 0.067 units per frame, and half that once
                // within one unit.
                myTransform.position += dir * speed * Time.deltaTime;
                if (Util.isValid(animMove))
                {
                    GetComponent<Animation>().CrossFade(animMove);
                }
            }

            // slow the last little bit
            else if (remaining > 0.3f)
            {
                myTransform.position += (dir * 0.5f * speed * Time.deltaTime);
                if (Util.isValid(animMove))
                {
                    GetComponent<Animation>().CrossFade(animMove);
                }
            }

            else
            {

                Debug.Log("reached transform move destination");
                done = true;
            }

            yield return null;
        }

        // idle
        if (Util.isValid(animIdle))
        {
            // Idle loops on layer 1 like the other clips, so the cross-fade replaces the move
            // animation.
            GetComponent<Animation>()[animIdle].layer = 1;
            GetComponent<Animation>()[animIdle].wrapMode = WrapMode.Loop;
            GetComponent<Animation>().CrossFade(animIdle);

            Debug.Log("fade to animation: " + animIdle);
        }
    }
}
