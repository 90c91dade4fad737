/*
 * Turns this object toward the first collider it finds on the player-model layer within range, and
 * fires projectiles from every source transform when the shot timer allows. Awake builds the
 * source list and puts the turret itself in the ignore list. Every projectile receives that same
 * list and the target layer. Each frame, Update turns the turret toward the target and fires only
 * once it is nearly lined up. After each volley it restarts the timer with a random interval.
 */
using UnityEngine;
using System.Collections.Generic;

public class Turret : MonoBehaviour {
	public float interval = 1;
	public float intervalVariance;
	public float range = 20;
	public GameObject projectilePrefab;
	public Transform[] tSource;
	
	
	protected ActionTimer timerShoot;
	protected Collider[] colNear;
	protected Vector3 targetDir;
	protected Transform myTransform;
	protected GameActor actorOwner;
	protected int layerTarget = MyGameMgr.LAYER_PLAYER_MODEL;
	protected Vector3 targetPos;
	protected List<GameObject> listIgnore = new List<GameObject>();
	protected RaycastHit hitInfo;
	protected List<Transform> tListSources = new List<Transform>();
	
	// Use this for initialization
	void Awake () {
		myTransform = this.transform;
		timerShoot = new ActionTimer(null, interval);
		timerShoot.reset();
		listIgnore.Add(this.gameObject);
		// With no sources assigned, the turret fires from its own position.
		if(tSource.Length < 1){
			tListSources.Add(myTransform);
		}
		else{
			for(int i = 0; i < tSource.Length; i++){
				tListSources.Add(tSource[i]);
			}
		}
	}
	
	void Start(){
		actorOwner = this.transform.root.GetComponent<GameActor>();
	}
	
	
	// Update is called once per frame
	void Update () {
		if(actorOwner != null){
			if(actorOwner.getPreferredTarget() == null){
				return;
			}
			if(actorOwner.isDead()){
				return;
			}
		}
		else if(actorOwner != GameActorPlayer.instance && GameActorPlayer.instance.isSneaking){
			return;
		}
			
		// Only the first collider returned is aimed at, whatever its distance.
		colNear = Physics.OverlapSphere(myTransform.position, range, 1<<layerTarget);
		if(colNear.Length > 0){
			targetPos = colNear[0].bounds.center;
			targetDir = (targetPos - myTransform.position).normalized;
			myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(targetDir), Time.deltaTime * 10);
			// A dot product of 0.99 or more means the aim is within about 8 degrees of the target.
			// Shots therefore wait until the slerp has almost finished turning.
			if(timerShoot.isReady() && Vector3.Dot(transform.forward, targetDir) >= 0.99f){
				foreach(Transform tSrc in tListSources){
					GameObject projObj = (GameObject)Instantiate(projectilePrefab);
					projObj.transform.position = tSrc.position;
					WorldProjectile proj = projObj.GetComponent<WorldProjectile>();
					proj.configure(layerTarget, listIgnore);
					proj.onFire((targetPos + Random.insideUnitSphere * 0.5f - tSrc.position).normalized);
				}
				if(GetComponent<AudioSource>() != null){
					GetComponent<AudioSource>().Play();
				}
				// The next shot waits a random time around interval, spread by intervalVariance.
				timerShoot.resetWithInterval(GameUtil.getRandomVariance(interval, intervalVariance));
			}
		}
	}
}
