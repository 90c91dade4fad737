/*
 * Same random-clip playback as the combat source, for the struck surface: hit and block sounds per
 * target kind, registered with SoundPoolMgr when it starts.
 */
using UnityEngine;

public class SoundPoolCombatTarget : MonoBehaviour {
	public enum EventId {
		HIT,
		BLOCK,
	};
	
	public enum PoolId {
		ARMORED,
		FLESH,
		SCALED,
	}

	public PoolId poolId = PoolId.FLESH;

	public AudioClip[] clipHit;
	public AudioClip[] clipBlock;
	
	void Awake() {
	}
	
	void Start() {
		SoundPoolMgr.instance.registerCombatTarget(poolId, this);
	}
	
	/// <summary>
	/// Any other event value gives null, and playPoolClip then stays silent.
	/// </summary>
	public AudioClip getClip(EventId evt) {
        if (evt == EventId.HIT) {
			return getClip(clipHit);
		}
		if (evt == EventId.BLOCK) {
			return getClip(clipBlock);
		}
		return null;
	}

	public void playPoolClip(GameObject objSource, EventId evt) {
		playPoolClip(objSource, evt, 0.0f);
	}
	public void playPoolClip(GameObject objSource, EventId evt, float delay) {
		AudioClip clip = getClip(evt);
		if(clip != null) {
			GameObject objAudioSource = SoundPoolMgr.instance.getNextGameAudioObject();
			objAudioSource.transform.position = objSource.transform.position;
			objAudioSource.GetComponent<AudioSource>().clip = clip;
			if(delay > 0.0f) {
				objAudioSource.GetComponent<AudioSource>().PlayDelayed(delay);
			} else {
				objAudioSource.GetComponent<AudioSource>().Play();
			}
		}
	}
	
	/// <summary>
	/// An empty array gives null; otherwise any index below Length is picked at random.
	/// </summary>
	protected AudioClip getClip(AudioClip[] clipArray) {
        if (clipArray.Length < 1) {
            return null;
        }

        return clipArray[UnityEngine.Random.Range(0, clipArray.Length)];
	}
	
	/// <summary>
	/// FLESH, for example, gives "soundPools/CombatTargetFLESH".
	/// </summary>
	public static string getPoolPrefabName(PoolId poolId) {
		return SoundPoolMgr.RESOURCE_BASE + "CombatTarget" + poolId.ToString();
	}
}
