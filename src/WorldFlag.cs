using UnityEngine;

public class WorldFlag:MonoBehaviour
{
	public string msg;
	public string flag;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.layer != MyGameMgr.LAYER_PLAYER) {
			return;
		}
		
		//if a flag defined and we not given flag already, give it
		if(Util.isValid(flag) && !GameActorPlayer.instance.achievementMgr.verifyAchievement(flag)) { 
			GameActorPlayer.instance.achievementMgr.ensureAchievement(flag);
			if(Util.isValid(msg)) {
				GameEventLog.instance.onGameEvent(msg);
			}
		}
	}
}
