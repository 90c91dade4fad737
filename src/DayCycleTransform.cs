/*
 * Moves and rotates this object over the day. Awake records the starting local position and
 * rotation, registers with GameMgr with an extra 0.25 argument, and sets updateFrame. After that,
 * updateCycle runs from the init, load, tick, update and frame callbacks. Position can travel out
 * to tPos and back along a line, and rotation can add one full turn per day about a single axis.
 */
using UnityEngine;

public class DayCycleTransform : GameBehaviour {
	
	public enum PositionCycle {NONE, LINE}
	public enum RotationCycle {NONE, SPIN_X, SPIN_Y, SPIN_Z}
	
	public DayCycleTransform.PositionCycle cyclePosition = DayCycleTransform.PositionCycle.NONE;
	public Transform tPos;
	public DayCycleTransform.RotationCycle cycleRotation = DayCycleTransform.RotationCycle.NONE;
	
	protected Transform myTransform;
	//the starting position, starting rotation, starting angles
	protected Vector3 posStart;
	protected Quaternion qStart;
	protected Vector3 angleStart;
	protected float tDay;
	protected float t;
	
	void Awake () {
		if(GameMgr.instance == null)
		{
			return;
		}
		
		myTransform = transform;
		
		posStart = myTransform.localPosition;
		qStart = myTransform.rotation;
		angleStart = myTransform.rotation.eulerAngles;
		GameMgr.registerGameBehaviour(this, 0.25f);
		updateFrame = true;
	}
	
	void Start () {
	}
	
	public override void onGameInit(InitLevel initLevel)
	{
		//the true final init level, all applicable HP data has been loaded
		if(initLevel == InitLevel.THREE)
		{
			updateCycle();
		}
	}
	
	public override void onGameLoad()
	{
		updateCycle();
	}
	
	public override void onGameTick()
	{
		updateCycle();
	}
	
	public override void onUpdate()
	{
		updateCycle();
	}
	
	public override void onFrame()
	{
		updateCycle();
	}
	
	protected void updateCycle()
	{
		tDay = MyGameMgr.getPercentDay();
		
		if(cyclePosition == PositionCycle.LINE)
		{
			// LINE reaches tPos at mid-day and then returns: tDay 0.25 gives t 0.5, halfway out,
			// and tDay 0.75 gives t 0.5, halfway back.
			if(tDay <= 0.5f)
			{
				t = tDay/0.5f;
				myTransform.localPosition = Vector3.Lerp(posStart,tPos.localPosition,t);
			}
			else
			{
				t = (tDay-0.5f)/0.5f;
				myTransform.localPosition = Vector3.Lerp(tPos.localPosition,posStart,t);
			}
		}
		
		// The stored starting Euler angles gain tDay times 360 degrees on one axis, so tDay 0.5 is
		// a half turn.
		if(cycleRotation == RotationCycle.SPIN_X)
		{
			myTransform.rotation = Quaternion.Euler(angleStart.x+(tDay*360f), angleStart.y, angleStart.z);
		}
		else if(cycleRotation == RotationCycle.SPIN_Y)
		{
			myTransform.rotation = Quaternion.Euler(angleStart.x, angleStart.y+(tDay*360f), angleStart.z);
		}
		else if(cycleRotation == RotationCycle.SPIN_Z)
		{
			myTransform.rotation = Quaternion.Euler(angleStart.x, angleStart.y, angleStart.z+(tDay*360f));
		}
	}
}
