/*
 * Puts the actor on a mount. Activation refuses when the actor is already riding or cannot ride
 * here, and tells the player why in the second case. Outside PLAY state the mount is built at
 * once. During play a cutscene fades, runs a mount event holding this effect and then shows the
 * game GUI. createRidable parents a pooled mount prefab to the actor, copies its speed and
 * gravity, and seats the model on the rider bone. onDeactivate moves the model back and returns
 * the mount.
 */
using UnityEngine;

public class GameEffectRidable : GameEffect {

  protected GameObject objMount;

  protected GameModelRidable ridableModel;

  public override bool onActivate() {
    if (srcActor.isRiding) {
      // already riding, do nothing
      return false;
    }
    if (!srcActor.canRideHere()) {
      if (srcActor.isPlayer()) {
        GameEventLog.instance.onGameEvent("You can't ride here.");
      }
      return false;
    }
    
    if (MyGameMgr.globalState != MyGameMgr.GlobalState.PLAY) {
        // The mount's success decides whether the manager keeps the effect.
        return createRidable();
    }
    
    GameObject objCut = new GameObject("CutSceneRidable");
    CutScene cs = objCut.AddComponent<CutScene>();
    cs.allowSkip = false;
    cs.addEvent(EvtFade.create(1, false, null));
    cs.addEvent(EvtRidableMount.create(this));
    cs.addEvent(EvtShowGui.create(MyGameMgr.TAG_GUI_GAME, true));
    cs.startCutScene(false);

    // The effect is kept before any mount exists, so ridableModel stays null until createRidable
    // runs.
    return true;
  }
  
  protected virtual string getPrefabName() {
    return "horse";
  }
  
  public virtual bool isMech() {
    return true;
  }
  
  public bool hasWeapons() {
  	// Valid only after createRidable has set ridableModel.
  	if (ridableModel.meleeWeapon != null) return true;
  	if (ridableModel.vehicleWeapons.Length > 0) return true;
  	return false; 
  }

	public virtual bool createRidable() {
    objMount = ObjectPoolMgr.instance.retrieveAutoObject(GameModel.RESOURCE_BASE + getPrefabName());
    objMount.transform.parent = srcActor.myTransform;
    ridableModel = objMount.GetComponent<GameModelRidable>();
    ridableModel.initGameModel(srcActor);
    // The mount's speed replaces the actor's base speed, and resetSpeed applies it.
    srcActor.baseSpeed = ridableModel.rideSpeed;
    srcActor.gravity = ridableModel.gravity;
    srcActor.resetSpeed();
    // The actor's model is moved under the mount's rider bone and offset there, so it moves with
    // the mount.
    srcActor.getModel().transform.parent = ridableModel.getMountPointByName(ridableModel.riderBoneName);
    srcActor.getModel().transform.localPosition = ridableModel.riderBoneOffset;
    // Zero or positive gravity counts as flying.
    if (ridableModel.gravity >= 0) {
      srcActor.isFlying = true;
    }
    GameUtil.setLayerRecursively(ridableModel.gameObject, MyGameMgr.LAYER_PLAYER_MODEL);
    srcActor.setGameEffectRidable(this);
    return true;
  }

  public GameModelRidable getRidableModel() {
    return ridableModel;
  }
  
  public override void onDeactivate() {
    srcActor.getModel().transform.parent = srcActor.myTransform;
    srcActor.getModel().transform.localPosition = Vector3.zero;
    srcActor.getModel().transform.localRotation = Quaternion.identity;
    // Player defaults are restored whatever kind of actor is riding.
    srcActor.baseSpeed = GameActorPlayer.DEFAULT_MOVE_SPEED;
    srcActor.gravity = GameActorPlayer.DEFAULT_GRAVITY;
    srcActor.isFlying = false;
    if (srcActor.isPlayer()) {
      GameActorPlayer.instance.stopMovement();
    }
    ObjectPoolMgr.instance.returnObject(objMount);
  }

  public virtual bool usePhysics() {
    return false;
  }

  public virtual bool isPersistent() {
    return false;
  }  

  public virtual void handleMovePhysics(Vector2 vDir, float power) {
  }
}
