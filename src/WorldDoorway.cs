using UnityEngine;
using System.Collections;

/// <summary>
/// A door that teleports the player to tDestination. onActivate checks the cooldown, riding, unlock
/// conditions and KeyLock, then starts handleActivate. That coroutine opens the door by animation
/// or rotation and starts a fade. It waits until the fader reports STATUS_FADE1 through fadeStatus,
/// moves the player and wakes nearby NPCs, then closes the door and restores the GUI. With
/// hideIfLocked, the layer is switched every 10 seconds between default (locked) and activatable
/// (unlocked).
/// </summary>
public class WorldDoorway : MonoBehaviour
{
	public Transform tDestination;
	
	//door
	public GameObject objAnimate;
	public static string ANIM_OPEN = "open";
	
	//condition
	public ConditionDef[] unlockConditions;
	public bool hideIfLocked=false;
	
	//map stuff
	public bool showOnLocalMap = true;
	
	protected float timeNextReady;
	/// <summary>
	/// Captured in Start and used as the start of the open rotation and as the closed pose restored
	/// afterward.
	/// </summary>
	protected Quaternion qStartLocalRotation;
	protected ConditionalDataDef condDataDef;
	/// <summary>
	/// Set by the fader callback. handleActivate polls it every frame before moving the player.
	/// </summary>
	protected bool movePlayer=false;
	
	// Use this for initialization
	void Awake ()
	{
		//initialize condiions
		condDataDef = new ConditionalDataDef();
		
		if(unlockConditions != null) {
			for(int i=0; i<unlockConditions.Length; i++) {
				if(unlockConditions[i] != null) condDataDef.addCondition(unlockConditions[i]);
			}
		}
	}
	
	void Start ()
	{
		if(objAnimate != null) {
			qStartLocalRotation = objAnimate.transform.localRotation;	
		}
		
		if(hideIfLocked && GameMgr.instance!=null) {
			updateVisibility();
			// Locks can change at runtime, so the check repeats every 10 seconds after the first
			// one.
			InvokeRepeating("updateVisibility",10,10);
		}
	}
	
	void updateVisibility()
	{
		//whether it works or not
		if(!condDataDef.isConditionsMet()) {
			//make it invisible
			gameObject.layer = MyGameMgr.LAYER_DEFAULT;
		}
		else {
			//else make it visible
			gameObject.layer = MyGameMgr.LAYER_ACTIVATABLE;
		}
	}
	
	public void onActivate()
	{
		//delay
		if(Time.time < timeNextReady) {
			return;
		}
		
		if(GameActorPlayer.instance.isRiding) {
			MyGameMgr.getInstance().showMessage("You must first exit your vehicle.");
			return;
		}
			
		//check condition
		if(!condDataDef.isConditionsMet()) {
			MyGameMgr.getInstance().showMessage("The door is sealed.");
			return;
		}
		
		if(!KeyLock.tryActivate(gameObject)) {
			return;
		}
		
		//set time distance checks and lockout players to prevent many doorways from being hit in rapid succession
		timeNextReady = Time.time+1;

		print("activate world doorway: " + gameObject.name);
	
		StartCoroutine(handleActivate());
	}
	
	protected void fadeStatus(int status)
	{
		if(status == GuiFader.STATUS_FADE1) {
			movePlayer= true;	
		}
	}
	
	protected bool hasOpenAnimation()
	{
		// Requires objAnimate to be non-null; the callers check that first.
		if(objAnimate.GetComponent<Animation>()!=null && objAnimate.GetComponent<Animation>()[ANIM_OPEN] != null) {
			return true;	
		}
		
		return false;
	}
	
	IEnumerator handleActivate()
	{
		SimpleGUI.instance.hideAllElements();
		
		if(objAnimate!=null) {
			
			if(hasOpenAnimation()) {
				objAnimate.GetComponent<Animation>()[ANIM_OPEN].time = 0;
				objAnimate.GetComponent<Animation>()[ANIM_OPEN].speed = 1;
				objAnimate.GetComponent<Animation>().CrossFade(ANIM_OPEN,0);
			}
			else {
				StartCoroutine(rotateDoorway());
			}
		}
		
		if(GetComponent<AudioSource>() != null) GetComponent<AudioSource>().Play();
		
		// Cleared before the fade starts, so a value left over from an earlier use cannot skip the
		// wait.
		movePlayer=false;
		
		//fade to black
		MyGameMgr.getInstance().getGuiFader().startFade(new Color(1,1,1,0),new Color(1,1,1,1),1f,true,new FadeStatusHandler(fadeStatus));
		while(!movePlayer) {
			yield return null;	
		}
		
		//move player
		Vector3 positionActual = tDestination.position;
		float worldHeight = 0;
		if(MyGameMgr.getInstance().getWorldHeight(1.0f,positionActual,out worldHeight)) {
			// When ground is found near the destination, the player is placed 0.05 above it. Only
			// the destination's yaw is used for rotation.
			positionActual.y = worldHeight + 0.05f;	
		}
		GameActorPlayer.instance.setWorldPositionAndRotation(positionActual,Quaternion.Euler(0,tDestination.rotation.eulerAngles.y,0));
		
		MyGameMgr.getInstance().updateNearbyNpcs(false);

		//finish animation
		yield return new WaitForSeconds(0.5f);
		
		if(objAnimate!=null) {
			
			if(hasOpenAnimation()) {
				// Closing plays the open clip backwards from its end. Without a clip, the door
				// snaps back to its starting rotation.
				objAnimate.GetComponent<Animation>()[ANIM_OPEN].time = 1;
				objAnimate.GetComponent<Animation>()[ANIM_OPEN].speed = -1;
				objAnimate.GetComponent<Animation>().CrossFade(ANIM_OPEN,0);
			}
			else {
				objAnimate.transform.localRotation = qStartLocalRotation;
			}
		}
		
		//reset GUI elements
		if(!CutScene.cutSceneIsRunning) {
			SimpleGUI.instance.showElementsWithTag(MyGameMgr.TAG_GUI_GAME);
			
			//dismount if riding is not allowed at the destination
			if(CameraMgr.instance.cameraModeId == CameraMgr.Mode.Ride && !GameActorPlayer.instance.canRideHere()) {
				GameActorPlayer.instance.dismount();
			}
		}
	}
	
	protected void moveAggroedNpcs()
	{
		//teleport is we teleport onto an enemy they dont follow us!
		foreach(GameActorNpc actor in GameActorNpc.listAllNpc) {
			// Moves each active, living NPC that targets the player onto the player's position.
			if(actor.gameObject.active && !actor.isDead() && actor.getStateMgr().targetEnemy==GameActorPlayer.instance) {
				actor.myTransform.position = GameActorPlayer.instance.myTransform.position;	//follow us through the door
			}
		}
	}
	
	protected IEnumerator rotateDoorway()
	{
		Transform tDoor = objAnimate.transform;
		float timeElapsed = 0;
		
		bool done=false;
		
		Vector3 startingAngles = qStartLocalRotation.eulerAngles;
		
		// The open pose is the start rotation turned -30 degrees about local Y.
		Quaternion targetRotation = Quaternion.Euler(new Vector3(startingAngles.x,startingAngles.y-30,startingAngles.z)); 
		
		while(!done)
		{
			timeElapsed += Time.deltaTime;
			
			// The swing lasts one second. At 0.5 s, t is 0.5 and the door has turned about 15
			// degrees.
			float t = timeElapsed/1;
				
			if(t >=1.0f) {
				t = 1;
				done=true;
			}
					
			tDoor.localRotation = Quaternion.Slerp(qStartLocalRotation,targetRotation,t);

			yield return null;	
		}
	}
	
	void OnDrawGizmos()
	{
		if(tDestination==null) {
			Gizmos.color = Color.grey;
		}
		else {
			Gizmos.color = Color.green;
		}
		Gizmos.DrawCube(transform.position,2*Vector3.one);
	}
	
	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.cyan;
		Gizmos.DrawRay(transform.position,transform.forward*2);
	}
}
