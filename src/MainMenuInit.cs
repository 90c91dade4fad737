/*
 * Starts the main menu each time the MainMenu scene is loaded, and handles its New Game, Continue
 * and Load buttons (it sits on the persistent main-menu GUI, which the buttons' handlers must be
 * in). On the scene load it sets the menu state, looks for save files (hasSaves, which picks the
 * full or the simple main menu), labels the save slots of the load list and starts the scene's
 * CutSceneMenu, which shows the menu. New Game (in a slot with no save, or when all hold saves the
 * one selected in the load list), Continue (the newest save of all slots) and Load (the newest save
 * of the selected slot) fade out, then restore the camera mode the menu cut-scene put aside,
 * create or load the game and go to the game loader.
 */
using System.Collections;
using UnityEngine;

public class MainMenuInit : SimpleEventHandler
{
	public static MainMenuInit instance;
	public static string MAIN_MENU_SCENE = "MainMenu";

	public bool hasSaves;

	// one element per save slot in the load list: label, elemData2 = newest save (null if empty),
	// elemInt = slot
	public SimpleGUIElement[] elemGameSlots;

	protected bool startNewGame;
	protected int slotToLoad;

	void Awake()
	{
		instance = this;
	}

	void OnLevelWasLoaded()
	{
		if (Application.loadedLevelName == MAIN_MENU_SCENE)
		{
			StartCoroutine(initMenu());
		}
	}

	public IEnumerator initMenu()
	{
		MyGameMgr.globalState = MyGameMgr.GlobalState.MENU;
		hasSaves = getNewestSlot() >= 0;

		for (int i = 0; i < elemGameSlots.Length; i++)
		{
			string filename = FileMgr.getNewestSaveGameFilename(i);
			elemGameSlots[i].elemData2 = filename;
			elemGameSlots[i].elemInt = i;
			elemGameSlots[i].setLabelText("Slot " + (i + 1) + "\n" + GameConfig.getSaveDesc(filename));
		}

		// after the scene's first frame, when CutSceneMenu has hidden the GUI
		yield return null;
		CutSceneMenu cutScene = (CutSceneMenu)FindObjectOfType(typeof(CutSceneMenu));
		cutScene.startCutScene(false);
	}

	// the slot holding the newest save, -1 when there is none
	protected int getNewestSlot()
	{
		int slot = -1;
		string newest = null;
		for (int i = 0; i < FileMgr.MAX_SLOTS; i++)
		{
			string filename = FileMgr.getNewestSaveGameFilename(i);
			if (filename != null && (newest == null || FileMgr.getTimestamp(filename) > FileMgr.getTimestamp(newest)))
			{
				newest = filename;
				slot = i;
			}
		}
		return slot;
	}

	// the first slot of the load list with no save; when all hold saves, the selected one (else the active one)
	protected int getNewGameSlot()
	{
		for (int i = 0; i < elemGameSlots.Length; i++)
		{
			if (elemGameSlots[i].elemData2 == null)
			{
				return i;
			}
		}
		SimpleGUIElement selection = ((GuiGameList)FindObjectOfType(typeof(GuiGameList))).getCurrentSelection();
		if (selection != null)
		{
			return selection.elemInt;
		}
		return GameConfig.activeSlotIndex;
	}

	public override void onEvent(SimpleGUIElement elem)
	{
		if (elem.elemData1 == "NewGame")
		{
			startNewGame = true;
			slotToLoad = getNewGameSlot();
		}
		else if (elem.elemData1 == "Continue")
		{
			startNewGame = false;
			slotToLoad = getNewestSlot();
			if (slotToLoad < 0)
			{
				return;
			}
		}
		else if (elem.elemData1 == "LoadGame")
		{
			SimpleGUIElement selection = ((GuiGameList)FindObjectOfType(typeof(GuiGameList))).getCurrentSelection();
			if (selection == null || selection.elemData2 == null)
			{
				return;
			}
			startNewGame = false;
			slotToLoad = selection.elemInt;
		}
		else
		{
			return;
		}

		SimpleGUI.instance.hideAllElements();
		GuiFadeMgr.instance.fadeOut(0f, 1f, gameObject);
	}

	public void onFadeOutStart()
	{
	}

	public void onFadeOutComplete()
	{
		MyGameMgr.globalState = MyGameMgr.GlobalState.LOADING;
		// back to the camera mode the menu cut-scene put aside
		MyGameMgr.getInstance().popCameraMode();
		if (startNewGame)
		{
			GameConfig.createNewGame(slotToLoad);
		}
		else
		{
			GameConfig.loadGame(slotToLoad, null);
		}
		MyGameMgr.getInstance().keepAcrossScenes();
		GameConfig.launchGameLoader();
	}
}
