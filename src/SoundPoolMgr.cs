/*
 * Owns a growing pool of positional AudioSource objects and the registry of combat sound banks
 * keyed by pool id. Awake publishes the singleton and builds the pool, so banks and other callers
 * must not use instance before it runs. Playback borrows the first idle pooled object, moves it to
 * the sound's position and plays; banks are registered once per id and loaded from Resources on
 * first request.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundPoolMgr : MonoBehaviour {
	public static SoundPoolMgr instance;
	
	static public string RESOURCE_BASE = "soundPools/";
	
	protected GameObject objScratchAudio;
	
	protected Dictionary<SoundPoolCombatSource.PoolId, SoundPoolCombatSource> dictCombatSource = new Dictionary<SoundPoolCombatSource.PoolId, SoundPoolCombatSource>();
	protected Dictionary<SoundPoolCombatTarget.PoolId, SoundPoolCombatTarget> dictCombatTarget = new Dictionary<SoundPoolCombatTarget.PoolId, SoundPoolCombatTarget>();
	protected List<GameObject> listAudioSourcePool = new List<GameObject>();
	
	void Awake() {
		instance = this;

		// Ten sources are made up front; more are added on demand.
		for(int i=0; i<10; i++) {
			listAudioSourcePool.Add(createGameAudioObj());
		}
	}
	
	/// <summary>
	/// Fully 3D sound fading linearly to silence at 50 units, parented under this manager and
	/// marked with DontDestroyOnLoad.
	/// </summary>
	protected GameObject createGameAudioObj() {
		GameObject objAudioSource = new GameObject("_SoundPoolMgrSource");
		objAudioSource.AddComponent<AudioSource>();
		objAudioSource.GetComponent<AudioSource>().playOnAwake = false;
		objAudioSource.GetComponent<AudioSource>().loop = false;
		objAudioSource.GetComponent<AudioSource>().rolloffMode = AudioRolloffMode.Linear;
		objAudioSource.GetComponent<AudioSource>().maxDistance = 50.0f;
		objAudioSource.GetComponent<AudioSource>().spatialBlend = 1.0f;
		objAudioSource.transform.parent = this.transform;
		
		DontDestroyOnLoad(objAudioSource);
		
		return objAudioSource;
	}

	/// <summary>
	/// Returns the first source whose isPlaying is false; when all are busy a new one is created
	/// and kept, so the pool only grows.
	/// </summary>
	public GameObject getNextGameAudioObject() {
		foreach (GameObject obj in listAudioSourcePool) {
			if (!obj.GetComponent<AudioSource>().isPlaying) {
				return obj;
			}
		}
		
		// if we've gotten this far, all the sources are used
		// create a new one
		GameObject audioSource = createGameAudioObj();
		listAudioSourcePool.Add(audioSource);
		return audioSource;
	}

	public void playClip(GameObject objSource, AudioClip clip) {
		playClip(objSource, clip, 0.0f);
	}
	/// <summary>
	/// Same placement and delay rules as the banks' playPoolClip, for any clip; objScratchAudio
	/// only holds the last borrowed object.
	/// </summary>
	public void playClip(GameObject objSource, AudioClip clip, float delay) {
		objScratchAudio = getNextGameAudioObject();
		objScratchAudio.GetComponent<AudioSource>().clip = clip;
		objScratchAudio.transform.position = objSource.transform.position;
		if(delay > 0.0f) {
			objScratchAudio.GetComponent<AudioSource>().PlayDelayed(delay);
		} else {
			objScratchAudio.GetComponent<AudioSource>().Play();
		}
	}
	
	/// <summary>
	/// Only the first bank for an id is parented, marked and stored; a later bank with the same id
	/// is left as it is.
	/// </summary>
	public void registerCombatSource(SoundPoolCombatSource.PoolId srcPoolId, SoundPoolCombatSource srcPool) {
		if(!dictCombatSource.ContainsKey(srcPoolId)) {
			srcPool.gameObject.transform.parent = this.transform;
			DontDestroyOnLoad(srcPool.gameObject);
			dictCombatSource.Add(srcPoolId, srcPool);
		}
	}
	/// <summary>
	/// A bank not yet registered is instantiated from its prefab and registered at once; when that
	/// object's own Start later calls registerCombatSource, the id is already present and nothing
	/// changes.
	/// </summary>
	public SoundPoolCombatSource getSoundPoolCombatSource(SoundPoolCombatSource.PoolId srcPoolId) {
		SoundPoolCombatSource srcPool = null;
		if (dictCombatSource.TryGetValue(srcPoolId, out srcPool)) {
			return srcPool;
		}
		
		// If it's not loaded, we load it
		GameObject objSrc = (GameObject)Instantiate(Resources.Load(SoundPoolCombatSource.getPoolPrefabName(srcPoolId)));
		objSrc.transform.parent = this.transform;
		srcPool = objSrc.GetComponent<SoundPoolCombatSource>();
		registerCombatSource(srcPoolId, srcPool);
		return srcPool;
	}
	
	public void registerCombatTarget(SoundPoolCombatTarget.PoolId srcPoolId, SoundPoolCombatTarget srcPool) {
		if(!dictCombatTarget.ContainsKey(srcPoolId)) {
			srcPool.gameObject.transform.parent = this.transform;
			DontDestroyOnLoad(srcPool.gameObject);
			dictCombatTarget.Add(srcPoolId, srcPool);
		}
	}
	/// <summary>
	/// The new bank is returned without being stored here; it enters the dictionary when its own
	/// Start calls registerCombatTarget.
	/// </summary>
	public SoundPoolCombatTarget getSoundPoolCombatTarget(SoundPoolCombatTarget.PoolId srcPoolId) {
		SoundPoolCombatTarget srcPool = null;
		if (dictCombatTarget.TryGetValue(srcPoolId, out srcPool)) {
			return srcPool;
		}
		
		// If it's not loaded, we load it (although it wont be parented)
		GameObject objSrc = (GameObject)Instantiate(Resources.Load(SoundPoolCombatTarget.getPoolPrefabName(srcPoolId)));
		srcPool = objSrc.GetComponent<SoundPoolCombatTarget>();
		return srcPool;
	}
}
