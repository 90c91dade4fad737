/*
 * Trigger volume for the player: the first entry for locationId records the location achievement
 * and logs a "Discovered New Location" line, and every entry logs msgEnter if set.
 */
using UnityEngine;

public class WorldRegion : MonoBehaviour 
{
	public string msgEnter;
    public string locationId;

	void Start () 
	{
	
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer != MyGameMgr.LAYER_PLAYER)
        {
            return;
        }

        if (Util.isValid(locationId))
        {
            // WorldLocation builds the same LOCATION achievement id, so either trigger discovers a
            // location only once.
            if (!GameActorPlayer.instance.achievementMgr.verifyAchievement(AchievementMgr.getAchievementUniqueId(AchievementMgr.AchType.LOCATION, locationId)))
            {
                GameActorPlayer.instance.achievementMgr.ensureAchievement(AchievementMgr.getAchievementUniqueId(AchievementMgr.AchType.LOCATION, locationId));
                GameEventLog.instance.onGameEvent("Discovered New Location:\n" + LocationDefMgr.getLocationDef(locationId).getText());
            }
        }

        if (Util.isValid(msgEnter))
        {
            GameEventLog.instance.onGameEvent(msgEnter);
        }
    }
}
