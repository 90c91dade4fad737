/*
 * Moves a projectile with physics once onFire has run. Each frame it raycasts from the collider
 * centre of the previous frame to the current one, which catches hits along the path the body
 * travelled in that step. configure must run before onFire, because it sets the layer mask and the
 * ignore list. A hit on world geometry spawns an effect, pushes loose rigidbodies and notifies a
 * WorldTarget. A hit on an object whose root carries a GameActor deals damage and queues a hit
 * animation. Timeout and both kinds of hit end in reset, which destroys the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldProjectile : MonoBehaviour {
	public int damage = 10;
		
	public float speed = 20;
	public float duration = 2;
	public float projectileRadius = 0.1f;
	public GameObject prefabHitEffect;
	
	protected Vector3 dir;
	protected bool isFired;
	protected float timeFire;
	protected GameObject objOwner;
	protected Transform myTransform;
	protected RaycastHit hitInfo;
	protected int layerMask;
	protected Vector3 lastPos;
	protected Vector3 diff;
	
	protected List<GameObject> listIgnore = new List<GameObject>();
	
	
	
	
	
	void Awake() {
		myTransform = this.transform;
	}
	
	public void configure(int targetLayer, List<GameObject> listIgnore){
		// The list is stored by reference, so the projectile shares it with the caller's list.
		this.listIgnore = listIgnore;
		isFired = false;
		myTransform = this.transform;
		layerMask = 1 << MyGameMgr.LAYER_DEFAULT;
		// Each layer becomes one bit of the mask. Masking with 31 keeps each shift count in the
		// range 0 to 31.
		layerMask |= 1<<(MyGameMgr.LAYER_WORLD & 31);
		layerMask |= 1<<(MyGameMgr.LAYER_WORLD_OBJECT & 31);
		layerMask |= 1<<(MyGameMgr.LAYER_ACTIVATABLE & 31);
		layerMask |= 1<<(targetLayer & 31);
	}
	public void onFire(Vector3 dirFire){
		// Unparenting makes the rigidbody move in world space rather than follow a former parent.
		myTransform.parent = null;
		this.gameObject.layer = MyGameMgr.LAYER_PROJECTILE;
		
		lastPos = myTransform.position;
		dir = dirFire.normalized;
		myTransform.rotation = Quaternion.LookRotation(dir);
		GetComponent<Rigidbody>().isKinematic = false;
		// Impulse mode gives an instant change in momentum, so the launch speed is speed divided
		// by the body's mass.
		GetComponent<Rigidbody>().AddForce(dir * speed, ForceMode.Impulse);
		timeFire = Time.time;
		isFired = true;
		if(GetComponent<AudioSource>() != null){
			GetComponent<AudioSource>().Play();
		}
	}
	
	void Update(){
		if(isFired){
			if(Time.time - timeFire > duration){
				reset(0);
			}
			else{
				// The ray covers the distance travelled since the last frame, measured between
				// collider centres.
				diff = GetComponent<Collider>().bounds.center - lastPos;
				if(Physics.Raycast(lastPos, diff.normalized, out hitInfo, diff.magnitude, layerMask)){
					Vector3 hitPoint = hitInfo.point;
					processHit(hitInfo.collider, hitPoint);
				}
				// Advancing lastPos after the test makes the next ray start where this one ended.
				lastPos = GetComponent<Collider>().bounds.center;
			}
		}
	}
	protected void createHitEffect(Vector3 hitPos){
		GameObject effObj = (GameObject)GameObject.Instantiate(prefabHitEffect);
		effObj.transform.position = hitPos;
	}
	
	protected virtual void processHit(Collider other, Vector3 hitPos){
		if(listIgnore.Contains(other.gameObject)){
			return;
		}
		
		GameActor actor = null;
		// Only the world layers are handled as geometry. Any other collider is handled as a
		// possible actor.
		if(other.gameObject.layer == MyGameMgr.LAYER_WORLD || other.gameObject.layer == MyGameMgr.LAYER_WORLD_OBJECT){
			createHitEffect(hitPos);
			if(other.gameObject.GetComponent<Rigidbody>() != null && !other.gameObject.GetComponent<Rigidbody>().isKinematic){
				// The push is a tenth of the projectile's own velocity, applied at the hit point,
				// so the object can also spin.
				other.gameObject.GetComponent<Rigidbody>().AddForceAtPosition(GetComponent<Rigidbody>().velocity * 0.1f, hitPos, ForceMode.Impulse);
			}
			WorldTarget wt = other.gameObject.GetComponent<WorldTarget>();
			if(wt != null){
				wt.onHit(hitPos, ItemDef.DamageType.PIERCE);
			}
			// The centre offset is subtracted so that the collider centre, not the pivot, sits on
			// the hit point.
			Vector3 offset = GetComponent<Collider>().bounds.center - myTransform.position;
			myTransform.position = hitPos - offset;
			reset(0);
		}
		else{
			// The root is checked so that a hit on any child collider of an actor counts. A
			// collider with no GameActor at its root leaves the projectile flying.
			actor = other.transform.root.GetComponent<GameActor>();
			if(actor != null){
				createHitEffect(hitPos);
				actor.applyHealthChange(-damage, null);
				actor.getModel().queueAnimationByTag(GameModel.ANIM_HIT_RIGHT);
				myTransform.position = hitPos;
				reset(0);
			}
		}
	}
	
	
	/// <summary>
	/// Stops the body and makes it kinematic before the object is destroyed.
	/// </summary>
	public virtual void reset(float returnDelay){
		isFired = false;
		if(!GetComponent<Rigidbody>().isKinematic){
			GetComponent<Rigidbody>().velocity = Vector3.zero;
			GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			GetComponent<Rigidbody>().isKinematic = true;
		}
		
		
		Destroy(this.gameObject);
	}
}
