/*
 * Holds clip arrays for each combat event of one creature kind and plays a random clip at an
 * object's position on a pooled audio object from SoundPoolMgr. Each instance registers under its
 * PoolId when it starts, and SoundPoolMgr can also instantiate one from the Resources prefab named
 * by getPoolPrefabName.
 */
using UnityEngine;

public class SoundPoolCombatSource : MonoBehaviour {
	public enum EventId {
		WANDER,
		ATTACK,
		ATTACK_SPECIAL,
		PAIN,
		DIE,
		TAUNT,
		ROAR,
		EXERT,
		LAST,
	};
	
	public enum PoolId {
		HUMAN,
		FEMALE,
		GOBLIN,
		WARG,
		UNDEAD,
		BOAR,
		TROLL,
		RAPTOR,
		DEMON,
		MECH,
		DINOSAUR,
		PLAYER,
		ORC,
		SPIDER,
		GUARDIAN,
		RAT,
		BEAR,
		CHICKEN,
		DRONE,
		SHEEP,
	}

	public PoolId poolId = PoolId.HUMAN;
	
	/// <summary>
	/// Matches enum names exactly and case-sensitively from WANDER through LAST; any other string
	/// falls back to ATTACK.
	/// </summary>
	public static EventId convertEventId(string s) {
		for(EventId evt=EventId.WANDER; evt<=EventId.LAST; evt++) {
			if(s == evt.ToString()) {
				return evt;
			}
		}
		return EventId.ATTACK;
	}

	//This class allows to set for each character:
	//many 'wander', 'attack', 'special', 'pain', 'die' sounds,
	//then play a random one when something happens
	
	public AudioClip[] clipWander;
	public AudioClip[] clipAttack;
	public AudioClip[] clipAttackSpecial;
	public AudioClip[] clipPain;
	public AudioClip[] clipDie;
	public AudioClip[] clipTaunt;
	public AudioClip[] clipRoar;
	public AudioClip[] clipExert;

	void Awake() {
	}
	
	/// <summary>
	/// Relies on SoundPoolMgr.instance having been set in that manager's Awake.
	/// </summary>
	void Start() {
		SoundPoolMgr.instance.registerCombatSource(poolId, this);
	}
	
	public void playPoolClip(GameObject objSource, EventId evt) {
		playPoolClip(objSource, evt, 0.0f);
	}
	/// <summary>
	/// With no clip for the event nothing plays; a positive delay uses PlayDelayed, zero or less
	/// plays at once. The audio object is placed only at the start, so it does not follow
	/// objSource.
	/// </summary>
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
	/// LAST and any unlisted value give null.
	/// </summary>
	public AudioClip getClip(EventId evt) {
        if (evt == EventId.WANDER) {
			return getClip(clipWander);
		}
		if (evt == EventId.ATTACK) {
			return getClip(clipAttack);
		}
		if (evt == EventId.ATTACK_SPECIAL) {
			return getClip(clipAttackSpecial);
		}
		if (evt == EventId.PAIN) {
			return getClip(clipPain);
		}
		if (evt == EventId.DIE) {
			return getClip(clipDie);
		}
		if (evt == EventId.TAUNT) {
			return getClip(clipTaunt);
		}
		if (evt == EventId.ROAR) {
			return getClip(clipRoar);
		}
		if (evt == EventId.EXERT) {
			return getClip(clipExert);
		}
		return null;
	}
	
	/// <summary>
	/// Integer Random.Range excludes its upper bound, so an array of 3 clips yields index 0, 1 or
	/// 2.
	/// </summary>
	protected AudioClip getClip(AudioClip[] clipArray) {
        if (clipArray.Length < 1) {
            return null;
        }

        return clipArray[UnityEngine.Random.Range(0, clipArray.Length)];
	}
	
	/// <summary>
	/// For GOBLIN this gives "soundPools/CombatSourceGOBLIN".
	/// </summary>
	public static string getPoolPrefabName(PoolId poolId) {
		return SoundPoolMgr.RESOURCE_BASE + "CombatSource" + poolId.ToString();
	}
}
