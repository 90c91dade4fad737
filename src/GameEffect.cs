/*
 * Base ScriptableObject for effects run by GameEffectMgr. The manager assigns source and target,
 * asks payCostActivate and then onActivate, where true keeps the effect listed, and then runs
 * initParticles. Listed effects get onFrame every frame and payCostTick/onTick every tick until
 * one returns false, then onDeactivate. Created particles are tracked in listParticles so
 * subclasses can return them to the pool on release. Power values scale the definition's min and
 * max by effectLevel.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class GameEffect: ScriptableObject {

  protected GameActor srcActor;

  protected GameActor targetActor;

  public EffectDef def;

  protected ActionTimer timerEffect;

  protected List<GameObject> listParticles = new List<GameObject>();

  public string sData;
  public float fData;
  public int nData;

  public int effectLevel = 1;

  public bool removeAfterAttack = false;

  public int  iconId = 0;
  
  /// <summary>
  /// A value of zero or below means no expiry; see hasTimeRemaining.
  /// </summary>
  protected float timeRemove = -1;

  public static GameEffect createGameEffectInstance(EffectDef def) {
    // The definition's className is instantiated by name, so it must name a GameEffect subclass or
    // the cast fails.
    GameEffect res = (GameEffect)ScriptableObject.CreateInstance(def.className);
    res.def = def;
    return res;
  }

  public void setTargetInfo(GameActor srcActor, GameActor targetActor) {
    this.srcActor = srcActor;
    this.targetActor = targetActor;
  }

  protected void createTimer(GameActor srcActor, float interval) {
    timerEffect = new ActionTimer(srcActor, interval);
  }

  public virtual bool onActivate() {
    return true;
  }

  public virtual void onDeactivate() {
  }

  public void setTimeRemove(float t) {
    this.timeRemove = t;
  }

  public float getTimeRemaining() {
    // With no removal time set this is -1 minus the current time, so it is only meaningful after
    // setTimeRemove.
    return timeRemove - Time.time;
  }
  
  protected bool hasTimeRemaining() {
    // With timeRemove 12, the check is true at time 11.9 and false at 12.5; a value of -1 never
    // expires.
    if (timeRemove > 0 && Time.time > timeRemove) {
      return false;
    }
    return true;
  }

  public virtual bool onFrame() {
    return hasTimeRemaining();
  }
  public virtual bool onTick() {
    return true;
  }

	public virtual bool payCostActivate() {
		return true;
	}
	
	public virtual bool payCostTick() {
		return true;
	}
	
	/// <summary>
	/// Reused only as a temporary by the two power getters.
	/// </summary>
	float scratchPower;
  public int getLevelMinPower() {
  	// The product is truncated: level 2 with minPower 3.5 gives 7.
  	scratchPower = effectLevel*def.minPower;
  	return (int)scratchPower;
  }
	
  public int getLeveledMaxPower() {
  	scratchPower = effectLevel*def.maxPower;
  	return (int)scratchPower;
  }
	
  public int getLeveledPowerRandom() {
    // The integer Range excludes its upper bound, hence the +1; with min 7 and max 8 the result is
    // 7 or 8.
    return UnityEngine.Random.Range(getLevelMinPower(), getLeveledMaxPower()+1);
  }
	
  protected virtual void onParticleCreate(GameObject objParticle, string particleTag) {
  }

  public virtual void onTriggerEffect(GameObject obj) {
  }

  public virtual void onTriggerEffectRemove(GameObject obj) {
  }

  public virtual void onTriggerEffectActor(GameActor actor) {
  }

  public virtual void onTriggerEffectActorRemove(GameActor actor) {
  }

  public virtual void initParticles(GameEffectMgr gameEffectMgr, GameActor actor) {
    foreach (ParticleDef pd in def.listParticles) {
      // Zero-delay particles appear at once; others wait in a coroutine on the manager.
      if (pd.delay == 0) {
        createParticle(actor, pd);
      } else {
        gameEffectMgr.createParticlesDelayed(this, actor, pd);
      }
    }
  }
  
  public GameObject createParticle(GameActor actor, ParticleDef particle) {
    GameObject particleObj = ObjectPoolMgr.instance.retrieveAutoObject(ParticleDef.RESOURCE_BASE+particle.particlePrefab);
    // A named mount attaches the particle to the model's mount point. "none" leaves it unparented
    // at the actor's world pose, and null makes it a child at the actor's origin.
    if (particle.attachMount != null && particle.attachMount != "none") {
      actor.getModel().mountObject(particle.attachMount, particleObj, GameModel.TAG_PARTICLE_EFFECT);
    } else if (particle.attachMount == "none") {
      particleObj.transform.parent = null;
      particleObj.transform.position = actor.myTransform.position;
      particleObj.transform.rotation = actor.myTransform.rotation;
    } else {
      particleObj.transform.parent = actor.myTransform;
      particleObj.transform.localPosition = Vector3.zero;
      particleObj.transform.localRotation = Quaternion.identity;
    }
    // Listing happens before the subclass hook and regardless of duration, so the release methods
    // also return timed particles.
    listParticles.Add(particleObj);
    onParticleCreate(particleObj, particle.tag);
    if (particle.duration > 0) {
      // A duration of 3 gives 1.5; above 4 the value is duration minus 2, so 10 gives 8.
      float keepAliveDuration = particle.duration*0.5f;
      if (particle.duration > 4) {
        keepAliveDuration = particle.duration-2;
      }
      ObjectPoolMgr.instance.returnObjectSaveParent(particleObj, particle.duration, keepAliveDuration);
    }
    return particleObj;
  }

  protected ParticleDef getParticleDefByTag(string tagParticle) {
    // Returns the first definition with a matching tag, or null when none matches.
    foreach (ParticleDef pd in def.listParticles) {
      if (pd.tag == tagParticle) {
        return pd;
      }
    }
    return null;
  }

  /**
   * Release all particles with a delay, allows particle
   * system to end gracefully.
   */
  protected void releaseAllParticles() {
    foreach (GameObject particle in listParticles) {
      ObjectPoolMgr.instance.returnObjectSaveParent(particle, 2, 0);
      Debug.Log("Returning particle: "+particle.name);
    }
    listParticles.Clear();
  }

  /**
   * Release all particles without delay.
   */
  protected void releaseAllParticlesImmediate() {
    foreach (GameObject particle in listParticles) {
      ObjectPoolMgr.instance.returnObjectSaveParent(particle, 0, 0);
      Debug.Log("Returning particle: "+particle.name);
    }
    listParticles.Clear();
  }

  public List<GameActor> getEnemyActorsInArea(Vector3 pos, float radius) {
    List<GameActor>res = new List<GameActor>();
    Collider[] nearbyColliders = Physics.OverlapSphere(pos, radius);
    foreach (Collider nearbyCollider in nearbyColliders) {
      // Looking up the root's actor merges many colliders into one actor, and Contains keeps each
      // actor once. The caster and friendly-layer actors are excluded; every other actor counts as
      // an enemy.
      GameActor actor = nearbyCollider.transform.root.GetComponent<GameActor>();
      if (actor != null && actor != this.srcActor && actor.gameObject.layer != MyGameMgr.LAYER_FRIENDLY && !res.Contains(actor)) {
        res.Add(actor);
      }
    }
    return res;
  }

  public List<GameObject> getObjectsInArea(Vector3 pos, float radius, int layerMask) {
    List<GameObject>res = new List<GameObject>();
    // Each collider's own object is added without walking to the root and without removing
    // duplicates.
    Collider[] nearbyColliders = Physics.OverlapSphere(pos, radius, layerMask);
    foreach (Collider nearbyCollider in nearbyColliders) {
      res.Add(nearbyCollider.gameObject);
    }
    return res;
  }
}
