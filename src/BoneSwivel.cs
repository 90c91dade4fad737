/*
 * Each LateUpdate turns a bone found under this object toward the player on the horizontal plane.
 * While the player is within maxAngle of forward, a 0 to 1 weight ramps up over one second, and
 * outside it ramps back down. The rotation applied is the angle times that weight.
 */
using UnityEngine;

/// <summary>
/// adjusts a bone so that this objects keeps the player in front at all times
/// </summary>
public class BoneSwivel : MonoBehaviour {
	public string boneName;
	public Vector3 axis = Vector3.up;
    public float maxAngle = 45;

	protected Transform myTransform;
	protected Transform tBone;
	protected float angle;
    protected Vector3 dir;

    protected float timeStart;
    protected float t;
	
	private void Start () {
		myTransform = transform;
		tBone = GameUtil.FindTFromBase(gameObject, boneName);
	}
	
	private void LateUpdate () {
		if (GameActorPlayer.instance == null) {
			return;
		}
		
		dir = GameActorPlayer.instance.myTransform.position - myTransform.position;
		// Zeroing y before normalizing keeps the angle horizontal, so height differences are
		// ignored.
		dir.y = 0;
		dir = dir.normalized;
		
		angle = Vector3.Angle(myTransform.forward, dir);
        // t is read before timeStart changes this frame, so the weight lags one frame, and it
        // stays within 0 to 1 because timeStart is clamped.
        t = timeStart / 1.0f;
        if (angle < maxAngle)
        {
            timeStart += Time.deltaTime;
            if (timeStart > 1.0f)
            {
                timeStart = 1.0f;
            }
            if (t > 1.0f)
            {
                t = 1.0f;
            }
        }
        else
        {
            timeStart -= Time.deltaTime;
            if (timeStart < 0)
            {
                timeStart = 0;
            }
        }

		// The sign of the local x picks the rotation direction; angle 30 with weight 0.5 turns the
		// bone 15 degrees.
		if (myTransform.InverseTransformDirection(dir).x < 0) {
            tBone.Rotate(axis, angle * t, Space.Self);
		} else {
            tBone.Rotate(axis, -angle * t, Space.Self);
		}
	}
}
