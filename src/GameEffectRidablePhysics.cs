/*
 * Drives a ridden vehicle through a separate physics proxy object. When the effect is ready, the
 * proxy is created once from the model's prefab, placed above the rider and given the prefab's
 * mass, and the model's resting local position is stored. Each handleMovePhysics call pushes the
 * proxy from stick input, pulls the rider toward it, picks a move state and lean angles, and eases
 * the model's tilt and bob and the camera's field of view. The stored position is used again to
 * drop the vehicle on release.
 */
using UnityEngine;

public class GameEffectRidablePhysics : GameEffectRidablePersistent {

	
	protected float angleX;
	protected float angleZ;
	
	protected Vector3 localRot;
	protected Vector3 forceDir;
	protected float height;
	protected float offsetGround;
	
	protected Vector3 baseLocal;
	
	public GameEffectRidablePhysics() {

	}
	
	public override void notifyPersistentReady() {
		
		if (ridableModel.prefabPhysicsControl != null) {
			if (ridableModel.objPhysicsControl == null) {
				ridableModel.objPhysicsControl = (GameObject) Object.Instantiate(ridableModel.prefabPhysicsControl);
			}
			
			ridableModel.objPhysicsControl.layer = MyGameMgr.LAYER_WORLD_PHYSICS;
			// A reused proxy has its position and mass reset here, so any mass change from an
			// earlier ride does not carry over.
			ridableModel.objPhysicsControl.GetComponent<Rigidbody>().MovePosition(srcActor.myTransform.position+Vector3.up);
			ridableModel.objPhysicsControl.GetComponent<Rigidbody>().mass = ridableModel.prefabPhysicsControl.GetComponent<Rigidbody>().mass;
		}
		
		baseLocal = ridableModel.transform.localPosition;
		
		GameActorPlayer.instance.ammoStatus.updateStatus(true);
	}
	
	protected override void notifyPersistentRelease() {	
		ridableModel.dropVehicleToGround(baseLocal);
	}

	
	public override bool usePhysics () {
		return true;
	}
	
	public override void handleMovePhysics(Vector2 vDir, float power) {
		
		// Input is mapped onto the rider's facing; after normalizing, any nonzero stick gives a
		// unit direction, so power alone sets the strength.
		forceDir = vDir.y*srcActor.myTransform.forward+vDir.x*srcActor.myTransform.right;
		forceDir.Normalize();
		
		// With no fuel, only x and z are cleared; the grounding force below still applies.
		if (ridableModel.currentVehicleFuel <= 0f) {
			forceDir.x = 0f;
			forceDir.z = 0f;
		}
		
		ridableModel.objPhysicsControl.GetComponent<Rigidbody>().AddForce(forceDir*power*10f*Time.deltaTime, ForceMode.VelocityChange);
		if (ridableModel.physicsGroundingFactor != 0f) {
			// If no world geometry lies within 2 units below, the proxy is pushed down by
			// physicsGroundingFactor scaled by frame time.
			if (!Physics.Raycast(ridableModel.objPhysicsControl.transform.position, -Vector3.up, 2f, MyGameMgr.layerMaskWorldWithDefault)) {
				ridableModel.objPhysicsControl.GetComponent<Rigidbody>().AddForce(-Vector3.up*ridableModel.physicsGroundingFactor*Time.deltaTime, ForceMode.VelocityChange);
			}	
		}
		
		// Closes about a third of the gap each frame at 60 fps (0.0167 × 20 ≈ 0.33), so the rider
		// trails the proxy smoothly.
		srcActor.myTransform.position = Vector3.Lerp(srcActor.myTransform.position, ridableModel.objPhysicsControl.transform.position, Time.deltaTime*20f);
		
		srcActor.moveStateBase = Actor.MoveState.IDLE;
		
		bool isTurning = false;
		// Strafe input wins over the player's turn state; roll is -20 for right and +20 for left,
		// and forward or back input below overrides the move state but keeps the roll.
		if (Mathf.Abs(vDir.x) > 0.3f && power > 0.1f) {
			isTurning = true;
			if (vDir.x > 0f) {
				angleZ = -20f;
				srcActor.moveStateBase = Actor.MoveState.STRAFE_RIGHT;
			}
			else {
				angleZ = 20f;
				srcActor.moveStateBase = Actor.MoveState.STRAFE_LEFT;
			}
		}
		else if (GameActorPlayer.instance.isTurning) {
			isTurning = true;
			if (GameActorPlayer.instance.turnAggregate < 0f) {		
				angleZ = 20f;
				srcActor.moveStateBase = Actor.MoveState.STRAFE_LEFT;
			}
			else {
				angleZ = -20f;
				srcActor.moveStateBase = Actor.MoveState.STRAFE_RIGHT;
			}
		}
		else {
			angleZ = 0f;
		}		
		if (Mathf.Abs(vDir.y) > 0.3f && power > 0.1f) {
			if (vDir.y > 0f) {
				// Only forward motion counts as turning for the camera, so backing up keeps the
				// default field of view.
				isTurning = true;
				srcActor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
				angleX = -8f;
			}
			else {
				srcActor.moveStateBase = Actor.MoveState.MOVE_BACK;
				angleX = 8f;
			}
		}
		else {
			angleX = 0f;
		}
		
		// A speed above √10 ≈ 3.16 counts as moving.
		if (ridableModel.objPhysicsControl.GetComponent<Rigidbody>().velocity.sqrMagnitude > 10f) {
			ridableModel.isPhysicsIdle = false;	
		}
		else {
			ridableModel.isPhysicsIdle = true;
		}
		
		if (isTurning) {
			CameraMgr.instance.camMain.fov = Mathf.Lerp(CameraMgr.instance.camMain.fov, CameraMgr.CAM_FOV_WIDE, Time.deltaTime);
		}
		else {
			CameraMgr.instance.camMain.fov = Mathf.Lerp(CameraMgr.instance.camMain.fov, CameraMgr.CAM_FOV_DEFAULT, Time.deltaTime);
		}
		ridableModel.transform.localRotation = Quaternion.Slerp(ridableModel.transform.localRotation, Quaternion.Euler(angleX,0f,angleZ), Time.deltaTime);
		// Bobs 0.2 units around baseLocal with a period of π seconds, since the sine runs at 2t.
		ridableModel.transform.localPosition = Vector3.Lerp(ridableModel.transform.localPosition, baseLocal+Mathf.Sin(Time.time*2f)*Vector3.up*0.2f, Time.deltaTime);
	}
	
	public override void notifyPersistentSceneChange () {
		base.notifyPersistentSceneChange ();
		// Keeps the proxy through scene loads along with the persistent effect.
		Object.DontDestroyOnLoad (ridableModel.objPhysicsControl);
	}
}
