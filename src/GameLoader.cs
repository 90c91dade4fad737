/*
 * Keeps the game paused while an ad plays, then shows a random game tip. On the fifth counted
 * frame it resumes time, frees unused assets, sets the global state to play, turns game updates
 * back on and loads the player's current scene.
 */
using UnityEngine;

public class GameLoader : MonoBehaviour
{
    protected int frameCount = 0;
	
	private bool readyToPlay = false;

	void Awake ()
	{
        // A time scale of 0 plus disabled updates keep the game frozen until frame 5.
        Time.timeScale = 0;
        GameMgr.setRunUpdate(false);
	}

    void Start()
    {
		readyToPlay = true;

		// An ad is shown only when one is needed and ready. If one is needed but not ready,
		// loading goes on without it.
		if ( AdMgr.instance.needAdWatch ) {
			if ( AdMgr.instance.isAdReady() ) {
				AdMgr.instance.showAd(string.Empty);
				readyToPlay = false;
			}
		}
    }

	void Update ()
	{
        if (!readyToPlay)
        {
			// Frames spent waiting for the ad are not counted; counting starts once needAdWatch
			// clears.
			if ( !AdMgr.instance.needAdWatch ) {
				readyToPlay = true;
			}
            return;
        }

        frameCount++;
        // Frame 1 shows the tip and frames 2 to 4 do nothing. After frame 5 the counter keeps
        // rising but no branch runs.
        if (frameCount == 1)
        {
            MyGameMgr.getInstance().txtGameTip.text = GameTextMgr.getRandomGameTextDef().getText();
            MyGameMgr.getInstance().txtGameTip.enabled = true;
        }
        else if (frameCount == 5)
        {
            Time.timeScale = 1;
            Resources.UnloadUnusedAssets();
            MyGameMgr.globalState = MyGameMgr.GlobalState.PLAY;
            GameMgr.setRunUpdate(true);
            MyGameMgr.getInstance().loadScene(GameActorPlayer.instance.currentScene);
			return;
        }
	}

}
