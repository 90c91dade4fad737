/*
 * Places a pooled barrier prefab, named by sData, 3 units in front of the caster and 1.5 units up.
 * It costs nothing to start or keep. It lasts until the time given to setTimeRemove passes, or
 * with none set until removed, and onDeactivate returns it to the pool.
 */
using UnityEngine;

public class GameEffectBarrier : GameEffect {

  private bool isActive;

  protected GameObject objBarrier;

  public override bool onActivate() {
    isActive = true;
    objBarrier = ObjectPoolMgr.instance.retrieveAutoObject(ParticleDef.RESOURCE_BASE+sData);
    objBarrier.transform.position = srcActor.myTransform.position+srcActor.myTransform.forward*3+Vector3.up*1.5f;
    // Only the caster's yaw is copied, so the barrier stays upright when the caster is tilted.
    objBarrier.transform.rotation = Quaternion.Euler(0, srcActor.myTransform.rotation.eulerAngles.y, 0);
    return true;
  }

  public override bool payCostActivate() {
    return true;
  }

  public override bool payCostTick() {
    return true;
  }

  protected override void onParticleCreate(GameObject objParticle, string particleTag) {
  }

  public override void onDeactivate() {
    // Clearing the flag first makes trigger callbacks ignored once the barrier is released.
    isActive = false;
    ObjectPoolMgr.instance.returnObject(objBarrier);
  }

  public override void onTriggerEffectActor(GameActor actor) {
    if (!isActive) return;
  }

  public override bool onFrame() {
    return hasTimeRemaining();
  }

  public override void onTriggerEffect(GameObject obj) {
  }
}
