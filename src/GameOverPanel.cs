/*
 * Game-over menu. Continue fades out and then reloads the newest save of the active slot, while
 * Cancel returns to showing only the game-over elements. The load runs in onFadeOutComplete, which
 * switches to LOADING, marks the game manager, player and main camera to survive the scene change,
 * and launches the loader.
 */
using System;
using UnityEngine;

public class GameOverPanel : SimpleEventHandler
{
	public bool showAllGames;

	protected string filenameToLoad;

	public SimpleText txtAction;

	public SimpleGUIElement[] elemGameSlots;

	public SimpleGUIContainer containerLoadGameDetails;

	public SimpleGUIElement[] elemLoadGameDetails;

	public override void onEvent(SimpleGUIElement elem)
	{
		if (elem.elemData1 == "Continue")
		{
			this.filenameToLoad = FileMgr.getNewestSaveGameFilename(GameConfig.activeSlotIndex);
			this.showAllGames = false;
			this.initGame();
		}
		else if (elem.elemData1 == "Cancel")
		{
			// Clearing the filename leaves no save file pending to load.
			this.filenameToLoad = null;
			this.showAllGames = false;
			SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_GAME_OVER);
		}
	}

	protected void fillSlotDescriptions()
	{
		for (int i = 0; i < this.elemGameSlots.Length; i++)
		{
			// Each slot button shows the save description for its own index.
			this.elemGameSlots[i].setLabelText(GameConfig.getSaveDesc(i));
		}
	}

	public void initGame()
	{
		SimpleGUI.instance.hideAllElements();
		GuiFadeMgr.instance.fadeOut(0f, 2f, base.gameObject);
	}

	public void onFadeOutStart()
	{
	}

	public void onFadeOutComplete()
	{
		MyGameMgr.globalState = MyGameMgr.GlobalState.LOADING;
		SimpleGUI.instance.hideAllElements();
		MyGameMgr.getInstance().notifyChangeScene();
		string filePathToLoad = this.filenameToLoad;
		// The field is cleared before loading, so a pending filename is used only once.
		this.filenameToLoad = null;
		GameConfig.loadGame(GameConfig.activeSlotIndex, filePathToLoad);
		UnityEngine.Object.DontDestroyOnLoad(MyGameMgr.getInstance().gameObject);
		UnityEngine.Object.DontDestroyOnLoad(GameActorPlayer.instance.gameObject);
		UnityEngine.Object.DontDestroyOnLoad(Camera.main.gameObject);
		GameConfig.launchGameLoader();
	}
}
