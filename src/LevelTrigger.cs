/*
 * Loads the scene named in levelToLoad when a player-layer collider enters.
 */
using UnityEngine;

public class LevelTrigger : MonoBehaviour
{
	public string levelToLoad;

	void Start()
	{
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.layer!=MyGameMgr.LAYER_PLAYER)
			return;
		UnityEngine.Application.LoadLevel(levelToLoad);
	}
}
