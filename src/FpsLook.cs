/*
 * Rotates a target object from finger drags inside a horizontal band of the screen. Drag deltas
 * add up to a yaw and a clamped pitch that form a target rotation, and Update eases the actual
 * rotation toward it. init must run before Update, because it caches the transform and takes the
 * starting yaw from its current heading.
 */
using UnityEngine;

//script compliant w/ SimpleGUI to allow thumb movement within bounded region to move camera

[AddComponentMenu("SimpleGUI/FpsLook")]
public class FpsLook : SimpleGUIElement {

    public float turnSpeed = 20f;
    public GameObject target;
	
	public float minRelY = 0.2f;
	public float maxRelY = 0.85f;
	
	public bool invertY;
	
	protected float screenYMin;
	protected float screenYMax;

    protected Transform t;
    protected float angleUp;
    protected float angleY;
    protected float lastTurnSpeed;
    protected Vector2 targetAngles;
    protected Vector2 currentAngleUp;
    protected Quaternion qTarget;
    protected float tmp;

    public override void init() {
		guiLayer = -1;
		
		// Example: on a 1000-pixel-high screen the defaults give a band from 200 to 850 pixels.
		screenYMin = minRelY * Screen.height;
		screenYMax = maxRelY * Screen.height;
		
		SimpleGUI.instance.addElement(this, true);

        t = target.transform;
        qTarget = t.rotation;
        angleY = t.eulerAngles.y;
    }

    public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId) {

        if(Mathf.Abs(posDelta.x) > 0) {
			
			tmp = posDelta.x * turnSpeed * Time.deltaTime;    
			
            lastTurnSpeed = tmp;
			
            angleY += tmp;
        }
        if (Mathf.Abs(posDelta.y) > 0)
        {
			// Without invertY, dragging toward larger y lowers angleUp; invertY reverses this.
			if (invertY) {
            	angleUp -= ((-posDelta.y) * Time.deltaTime * turnSpeed);
			}
			else {
				angleUp -= (posDelta.y) * Time.deltaTime * turnSpeed;
			}
			
        }

        // Pitch is kept between -30 and 50 degrees.
        if (angleUp > 50.0f) {
            angleUp = 50.0f;
		}
        if (angleUp < -30.0f) {
            angleUp = -30.0f;
		}

        qTarget = Quaternion.Euler(angleUp, angleY, 0);
        return true;
    }
	

    void Update()
    {
        t.rotation = Quaternion.Lerp(t.rotation, qTarget, 20f * Time.smoothDeltaTime);
    }
	

    public override bool isInBounds(Vector2 pos, int fingerId) {
		
		
		if (pos.y < screenYMin) {
			return false;
		}

		if (pos.y > screenYMax) {
			return false;
		}
        return true;
    }
}
