/*
 * Keeps an actor's navigation state: a target position (seekPos), a NavMesh path that is
 * recalculated at most once per pathCalcInterval seconds, and the path corner currently being
 * walked toward (nextPos). initPathing must run before updatePath, because path starts null. Every
 * distance check reads myTransform, so a subclass must assign it first. Subclasses call updatePath
 * regularly and step through corners with isAtNextPathPos and nextPathPos.
 */
using UnityEngine;

public class ActorController : GameBehaviour
{
    public Vector3 seekPos = Vector3.zero;
    public Vector3 seekLook = Vector3.zero;

    protected Transform myTransform = null;
    protected NavMeshPath path = null;
    protected bool pathFound = false;
    protected float timeLastPathCalculation=0;
    protected float pathCalcInterval = 1.0f;
    protected Vector3 nextPos = Vector3.zero;
    protected int currentWaypoint = 0;
    protected Vector3 lastPathSeekPos = Vector3.zero;
    protected NavMeshHit navHit = new NavMeshHit();
    protected Vector3 vScratch = Vector3.zero;

    public void initPathing()
    {
        path = new NavMeshPath();
        // Worked example: at Time.time 0.1 the difference is 0.1 + 9999, far above the 1-second
        // interval, so the first updatePath call recalculates.
        timeLastPathCalculation = -9999;//make sure its refreshed immediately.
    }
    public bool isAtSeekPos()
    {
        // Copies seekPos and gives it the actor's own height, so only the horizontal distance
        // counts. Anything closer than 0.5 units counts as arrived.
        vScratch = seekPos;
        vScratch.y = myTransform.position.y;
        if (Vector3.Distance(vScratch, myTransform.position) < 0.5f)
        {
            return true;
        }
        return false;
    }
    public bool isAtSeekPosWithHeight()
    {
        // Unlike isAtSeekPos, this keeps seekPos.y, so the vertical gap also counts toward the 0.5
        // threshold.
        vScratch = seekPos;
        if (Vector3.Distance(vScratch, myTransform.position) < 0.5f)
        {
            return true;
        }
        return false;
    }
    
    public bool isAtNextPathPos()
    {
        vScratch = nextPos;
        vScratch.y = myTransform.position.y;
        if (Vector3.Distance(vScratch, myTransform.position) < 0.5f)
        {
            return true;
        }
        return false;
    }
    protected bool nextPathPos()
    {
        // Steps to the next corner. Once past the last corner, nextPos falls back to seekPos and
        // the method returns false. For example, with 3 corners and currentWaypoint at 2, the
        // index becomes 3, which is >= 3, so the method returns false.
        currentWaypoint++;
        if (currentWaypoint >= path.corners.Length)
        {
            nextPos = seekPos;
            return false;
        }
        
        nextPos = path.corners[currentWaypoint];
        return true;
    }
    protected void updatePath()
    {
        // Rate limit: with the default 1.0 interval, calls within one second of the last
        // calculation do nothing.
        if((Time.time - timeLastPathCalculation)>pathCalcInterval)
        {
            timeLastPathCalculation = Time.time;
            // The area mask 1 limits the search to NavMesh area index 0. The result is stored in
            // the shared path object.
            pathFound = NavMesh.CalculatePath(myTransform.position,seekPos,1,path);
            if(pathFound)
            {
                // Corner 0 is the start of the path, near the actor itself, so the frame loop in
                // subclasses normally passes it at once and moves on to corner 1.
                nextPos = path.corners[0];
                currentWaypoint = 0;
                nextPos = path.corners[currentWaypoint];
            }
            else
            {
                // With no path, the actor steers straight at the target instead.
                nextPos = seekPos;
            }
        }
    }
    public void resetPathTimer()
    {
        // With the stamp at 0, the next updatePath recalculates as soon as Time.time exceeds
        // pathCalcInterval.
        timeLastPathCalculation=0;
    }
    public bool isValidSeekPos()
    {
        // A found path counts as valid. Otherwise, a downward ray from 1 unit above seekPos, 4
        // units long, must hit world geometry, which means ground within 3 units below the target.
        if(pathFound)return true;
        if(Physics.Raycast(seekPos+Vector3.up,-Vector3.up , 4.0f,MyGameMgr.layerMaskWorld))return true;
        return false;
    }
    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.white;
        Gizmos.DrawWireSphere(seekPos, 0.5f);
        // Draws the path in the editor as line segments between consecutive corners.
        if(path!=null)
        {
            Debug.Log("path length drawn: " + path.corners.Length);
            for(int i=0;i<path.corners.Length-1;i++)
            {
                Gizmos.DrawLine(path.corners[i], path.corners[i+1]);
            }
        }
    }
}
