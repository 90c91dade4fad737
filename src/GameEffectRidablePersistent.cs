/*
 * Mounts an existing scene Vehicle instead of a pooled prefab. createRidable finds the Vehicle
 * whose globalId equals sData, borrows its ridable model and seats the rider as the base class
 * does. In VR the model is kept under the player transform instead. On release the model is
 * unparented rather than pooled, so the vehicle stays in the world. notifyPersistentSceneChange
 * marks the vehicle's global prefab with the player's current scene and keeps the model across
 * scene loads.
 */
using UnityEngine;

public class GameEffectRidablePersistent : GameEffectRidable {

	protected Vehicle vehicle;

	public override bool createRidable() {
		// All loaded vehicles are scanned and the first id match is used.
		Vehicle[] vehicles = FindObjectsOfType(typeof(Vehicle)) as Vehicle[];
		Vehicle targetVehicle = null;
		for (int i = 0; i < vehicles.Length; i++) {
			if (vehicles[i].globalId == sData) {
				targetVehicle = vehicles[i];
				break;
			}
		}
		if (targetVehicle == null) {
			// With no matching vehicle nothing is changed, and the failure goes back to the
			// activation path.
			return false;
		}
		objMount = targetVehicle.gameModelRidable.gameObject;
		objMount.transform.parent = srcActor.myTransform;
		ridableModel = targetVehicle.gameModelRidable;
		ridableModel.initGameModel(srcActor);
		srcActor.baseSpeed = ridableModel.rideSpeed;
		srcActor.gravity = ridableModel.gravity;
		srcActor.resetSpeed();
		if (!MyGameMgr.isVR) {
			srcActor.getModel().transform.parent = ridableModel.getMountPointByName(ridableModel.riderBoneName);
			srcActor.getModel().transform.localPosition = ridableModel.riderBoneOffset;
		} else {
			CameraModeVR camMode = (CameraModeVR)CameraMgr.instance.getCameraModeHandler(CameraMgr.Mode.First);
			srcActor.getModel().transform.parent = GameActorPlayer.instance.transform;
			// The VR branch uses the player's position with no rider offset.
			srcActor.getModel().transform.position = GameActorPlayer.instance.transform.position;
			srcActor.getModel().transform.localRotation = Quaternion.identity;
		}
		if (ridableModel.gravity >= 0) {
			srcActor.isFlying = true;
		}
		GameUtil.setLayerRecursively(ridableModel.gameObject, MyGameMgr.LAYER_PLAYER_MODEL);
		srcActor.setGameEffectRidable(this);
		// Runs only after mounting succeeds, so ammo status refreshes with the mount in place.
		notifyPersistentReady();
		return true;
	}

	public override bool isPersistent() {
		return true;
	}

	public virtual void notifyPersistentReady() {
		GameActorPlayer.instance.ammoStatus.updateStatus(true);
	}

	public override void onDeactivate() {
		srcActor.getModel().transform.parent = srcActor.myTransform;
		srcActor.getModel().transform.localPosition = Vector3.zero;
		srcActor.getModel().transform.localRotation = Quaternion.identity;
		srcActor.baseSpeed = GameActorPlayer.DEFAULT_MOVE_SPEED;
		srcActor.gravity = GameActorPlayer.DEFAULT_GRAVITY;
		srcActor.isFlying = false;
		if (srcActor.isPlayer()) {
			GameActorPlayer.instance.stopMovement();
		}
		// Detaching instead of pooling leaves the vehicle where it was dismounted.
		ridableModel.transform.parent = null;
		ridableModel.notifyDeactivated();
		notifyPersistentRelease();
	}

	protected virtual void notifyPersistentRelease() {
	}

	public virtual void notifyPersistentSceneChange() {
		Vehicle vehicle = ridableModel.GetComponentInChildren<Vehicle>();
		if (vehicle != null) {
			GlobalPrefab gp = MyGameMgr.getInstance().getGlobalPrefab(vehicle.globalId);
			if (gp != null) {
				gp.scene = GameActorPlayer.instance.currentScene;
			}
		}
		// The vehicle's scene record is updated first, then the model is kept alive through the
		// next scene load.
		DontDestroyOnLoad(ridableModel.gameObject);
	}
}
