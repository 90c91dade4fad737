/*
 * When the WorldTarget on this object is destroyed, passes gameFlag to the player's achievement
 * manager.
 */
using UnityEngine;

public class WorldTargetFlag : WorldTargetListener 
{
	public string gameFlag;
    
	/// <summary>
	/// Requires a WorldTarget component on the same GameObject.
	/// </summary>
	void Awake()
    {
        WorldTarget target = GetComponent<WorldTarget>();
        target.addListener(this);
    }

    public override void onWorldTargetDestroy()
    {
        GameActorPlayer.instance.achievementMgr.ensureAchievement(gameFlag);
    }
}
