// Core framework jobs (issue 3): boot, menu, new game, save/load, options, HUD layout, ads, IAP shop,
// world items, scene travel, camera modes, music, VR; then the rules they rest on.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class CoreTests : GameTest
{
	static string errs() { return Engine.loadedLevelName + "\n" + string.Join("\n----\n", Engine.errors.Take(6)); }

	static bool tagShown(string tag)
	{
		return GameObject.FindGameObjectsWithTag(tag).Any(g => g.GetComponent<SimpleGUIElement>() != null && g.GetComponent<SimpleGUIElement>().isEnabled);
	}
	// a finger down in one frame and up in the next, at a screen position or on a GUI element
	static void tapAt(Vector2 pos)
	{
		Input.AddTouch(0, pos, TouchPhase.Began);
		Engine.Frame();
		Input.AddTouch(0, pos, TouchPhase.Ended, 1);
		Engine.Frame();
	}

	static void tap(string path)
	{
		tapAt(SimpleGUI.instance.getCamera().WorldToScreenPoint(GameObject.Find(path).transform.position));
	}

	// the right end of a slider (options sliders are 0.3 screens wide; the position is their centre)
	static void slideToMax(string path)
	{
		SimpleGUIElement elem = GameObject.Find(path).GetComponent<SimpleGUIElement>();
		tapAt((Vector2)SimpleGUI.instance.getCamera().WorldToScreenPoint(elem.transform.position) + new Vector2(Screen.width * 0.15f - 2, 0));
	}

	// the tile of a container showing the item
	static void tapTile(string containerPath, string itemId)
	{
		foreach (SimpleObject tile in GameObject.Find(containerPath).GetComponentsInChildren<SimpleObject>()) {
			ItemInstance item = tile.getDataObject() as ItemInstance;
			if (tile.isEnabled && item != null && item.def.id == itemId) {
				tapAt(SimpleGUI.instance.getCamera().WorldToScreenPoint(tile.getWorldBounds().center));
				return;
			}
		}
		Assert.Fail("no tile for " + itemId);
	}

	static void bootToMenu()
	{
		Host.Boot.start();
		Assert.True(Host.Boot.runUntilScene("MainMenu", 200), errs());
		Engine.Frames(10);
	}

	[Fact]
	public void J01_BootReachesMainMenu()
	{
		bootToMenu();
		Assert.True(Engine.errors.Count == 0, errs());
		Assert.True(tagShown(MyGameMgr.TAG_GUI_MAIN_MENU_SIMPLE));
		Assert.False(tagShown(MyGameMgr.TAG_GUI_MAIN_MENU));
		Assert.NotNull(ItemDefMgr.getItemDef("LightRifle"));
		Assert.NotNull(NpcDefMgr.getNpcDef("Foreman"));
		Assert.NotNull(DialogDefMgr.getDialogDef("ForemanMain"));
		Assert.NotNull(QuestDefMgr.getQuestDef("Main"));
		Assert.NotNull(LocationDefMgr.getLocationDef("SouthAven"));
		Assert.NotNull(TalentDefMgr.getTalentDef("SecondWind"));
		Assert.NotNull(ClassDefMgr.getCharClassDef("Soldier"));
		Assert.True(LootDefMgr.verifyLootItems());
		Assert.Equal(MyGameMgr.GlobalState.MENU, MyGameMgr.globalState);
	}

	[Fact]
	public void J03_NewGameLandsInIntroMineAndSaves()
	{
		bootToMenu();
		tap("SimpleGUI/GuiMainMenuSimple/BtnNewGame");
		bool ok = Host.Boot.runUntilScene("IntroMine", 300);
		Engine.Frames(10);
		Assert.True(ok && Engine.errors.Count == 0, errs());
		GameActorPlayer p = GameActorPlayer.instance;
		Assert.Equal("IntroMine", p.currentScene);
		Assert.Equal(MyGameMgr.GlobalState.PLAY, MyGameMgr.globalState);
		Assert.Equal(1, p.level);
		Assert.Equal(150, p.inventory.getGold());
		Assert.Equal("LightRifle", p.inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY).def.id);
		Assert.NotNull(p.questMgr.getQuestInstance("Main"));
		Assert.NotNull(FileMgr.getNewestSaveGameFilename(0));
		Assert.Equal("Level 1\nIntro", GameConfig.getSaveDesc(0));
	}

	static void newGame()
	{
		bootToMenu();
		tap("SimpleGUI/GuiMainMenuSimple/BtnNewGame");
		Assert.True(Host.Boot.runUntilScene("IntroMine", 300), errs());
		Engine.Frames(10);
	}

	// J04, J05: saved from the game menu, then back to the main menu without saving; Continue brings the save back.
	[Fact]
	public void J04_J05_SavedGameComesBackOnContinue()
	{
		newGame();
		GameActorPlayer p = GameActorPlayer.instance;
		p.inventory.setGold(500);
		p.inventory.addItemInstance(ItemDefMgr.getItemDef("MedKit"));
		p.achievementMgr.ensureAchievement("MetForeman");
		p.myTransform.position = new Vector3(1900, -131, 150);
		tap("SimpleGUI/GuiGame/BtnMenu");
		tap("SimpleGUI/GuiGameMenu/BtnSave");
		Assert.Equal(2, FileMgr.getSaveGameFilenames(0).Count);

		p.inventory.setGold(0);
		p.inventory.clearItemId("MedKit");
		tap("SimpleGUI/GuiGameMenu/BtnMainMenu");
		tap("SimpleGUI/GuiConfirm/BtnOK");
		Assert.True(Host.Boot.runUntilScene("MainMenu", 10));
		Engine.Frames(10);
		Assert.True(tagShown(MyGameMgr.TAG_GUI_MAIN_MENU), errs());
		tap("SimpleGUI/GuiMainMenu/BtnContinue");
		bool ok = Host.Boot.runUntilScene("IntroMine", 300);
		Engine.Frames(10);
		Assert.True(ok && Engine.errors.Count == 0, errs());
		Assert.Equal(500, p.inventory.getGold());
		Assert.Equal(1, p.inventory.getTotalQuantity("MedKit"));
		Assert.True(p.achievementMgr.verifyAchievement("MetForeman"));
		Assert.Equal(1900f, p.myTransform.position.x);
		Assert.Equal(150f, p.myTransform.position.z);
	}

	[Fact]
	public void J38_ZoneConnectionSavesAndLandsAtLinkTarget()
	{
		newGame();
		Engine.Frames(70);      // a zone connection arms 2 s after its scene starts
		GameObject.Find("ToMine").SendMessage("OnTriggerEnter", GameActorPlayer.instance.getCharacterController());
		bool ok = Host.Boot.runUntilScene("mine", 300);
		Engine.Frames(10);
		Assert.True(ok && Engine.errors.Count == 0, errs());
		Assert.Equal("mine", GameActorPlayer.instance.currentScene);
		Vector3 target = GameObject.Find("FromIntro").transform.position;
		Assert.Equal(target.x, GameActorPlayer.instance.myTransform.position.x);
		Assert.Equal(target.z, GameActorPlayer.instance.myTransform.position.z);
		Assert.Equal(2, FileMgr.getSaveGameFilenames(0).Count);
	}

	[Fact]
	public void J49_CutSceneSwitchesCameraAndRestoresIt()
	{
		newGame();
		Assert.Equal(CameraMgr.Mode.Third, CameraMgr.instance.cameraModeId);
		GameObject.Find("MineLookout").SendMessage("OnTriggerEnter", GameActorPlayer.instance.getCharacterController());
		Engine.Frames(5);
		Assert.Equal(CameraMgr.Mode.Free, CameraMgr.instance.cameraModeId);
		Engine.Frames(150);
		Assert.True(Engine.errors.Count == 0, errs());
		Assert.Equal(CameraMgr.Mode.Third, CameraMgr.instance.cameraModeId);
		Assert.False(CutScene.cutSceneIsRunning);
		tap("SimpleGUI/GuiGame/BtnCameraMode");
		Assert.Equal(CameraMgr.Mode.First, CameraMgr.instance.cameraModeId);
	}

	[Fact]
	public void J50_MusicFollowsTheScene()
	{
		bootToMenu();
		AudioSource music = MusicMgr.instance.GetComponent<AudioSource>();
		Engine.Frames(40);
		Assert.Equal("menu", music.clip.name);
		tap("SimpleGUI/GuiMainMenuSimple/BtnNewGame");
		Assert.True(Host.Boot.runUntilScene("IntroMine", 300));
		Engine.Frames(60);
		Assert.Equal("intro", music.clip.name);
		Assert.True(Engine.errors.Count == 0, errs());
	}

	[Fact]
	public void J51_AdOwedAtStartIsWatchedBeforeTheMenu()
	{
		PlayerPrefs.SetInt(AdMgr.PROP_AD_WATCH, 1);
		bootToMenu();
		Assert.True(tagShown(MyGameMgr.TAG_GUI_AD));
		Assert.False(tagShown(MyGameMgr.TAG_GUI_MAIN_MENU_SIMPLE));
		tap("SimpleGUI/GuiAd/BtnWatchAd");
		Assert.True(tagShown(MyGameMgr.TAG_GUI_MAIN_MENU_SIMPLE));
		Assert.False(AdMgr.instance.needAdWatch);
		Engine.Reset();
		Assert.Equal(0, PlayerPrefs.GetInt(AdMgr.PROP_AD_WATCH, 1));
	}

	[Fact]
	public void J54_VrBuildUsesVrCameras()
	{
		MyGameMgr.isVR = true;
		try {
			newGame();
			Assert.IsType<CameraModeVR>(CameraMgr.instance.getCameraModeHandler(CameraMgr.Mode.First));
			Assert.IsType<CameraModeVR>(CameraMgr.instance.getCameraModeHandler(CameraMgr.Mode.Third));
			Assert.NotNull(GameObject.Find("ToMine").GetComponent<WorldHilight>());
			Assert.True(Engine.errors.Count == 0, errs());
		}
		finally { MyGameMgr.isVR = false; }
	}

	[Fact]
	public void J06_OptionsAreAppliedAndReadBackAtNextStart()
	{
		bootToMenu();
		tap("SimpleGUI/GuiMainMenuSimple/BtnOptions");
		Assert.True(tagShown("GuiMenuOptions"), errs());
		tap("SimpleGUI/GuiMenuOptions/InvertY");
		tap("SimpleGUI/GuiMenuOptions/AttackStyle");
		slideToMax("SimpleGUI/GuiMenuOptions/Volume");
		slideToMax("SimpleGUI/GuiMenuOptions/Sensitivity");
		slideToMax("SimpleGUI/GuiMenuOptions/ViewDistance");
		tap("SimpleGUI/GuiMenuOptions/BtnApply");
		Assert.True(tagShown(MyGameMgr.TAG_GUI_MAIN_MENU_SIMPLE));
		Assert.True(MyGameMgr.optionInvertY);
		Assert.Equal(MyGameMgr.ATTACK_STYLE_SWIPE, MyGameMgr.ATTACK_STYLE);
		Assert.Equal(1f, MusicMgr.instance.GetComponent<AudioSource>().volume);
		Assert.Equal(50f, GameObject.Find("SwipeLook").GetComponent<SwipeLook>().sensitivity);
		Assert.Equal(1.5f, MyGameMgr.VIEW_FACTOR);

		MyGameMgr.optionInvertY = false;
		MyGameMgr.ATTACK_STYLE = MyGameMgr.ATTACK_STYLE_BUTTON;
		bootToMenu();
		Assert.True(MyGameMgr.optionInvertY);
		Assert.Equal(MyGameMgr.ATTACK_STYLE_SWIPE, MyGameMgr.ATTACK_STYLE);
		Assert.Equal(50f, GameObject.Find("SwipeLook").GetComponent<SwipeLook>().sensitivity);
		Engine.Frames(70);      // the menu music has faded in
		Assert.Equal(1f, MusicMgr.instance.GetComponent<AudioSource>().volume);
		Assert.True(Engine.errors.Count == 0, errs());
	}

	[Fact]
	public void J52_ShopGrantsIapGoods()
	{
		newGame();
		tap("SimpleGUI/GuiGame/BtnMenu");
		tap("SimpleGUI/GuiGameMenu/BtnShop");
		Assert.True(tagShown(MyGameMgr.TAG_GUI_TRADE_SPECIAL), errs());
		int gold = GameActorPlayer.instance.inventory.getGold();
		tapTile("SimpleGUI/GuiTradeSpecial/Items", "CreditPack");
		tap("SimpleGUI/GuiTradeSpecial/BtnBuy");
		tap("SimpleGUI/GuiConfirm/BtnOK");
		Assert.Equal(gold + 500, GameActorPlayer.instance.inventory.getGold());
		tapTile("SimpleGUI/GuiTradeSpecial/Items", "PowerCellCrate");
		tap("SimpleGUI/GuiTradeSpecial/BtnBuy");
		tap("SimpleGUI/GuiConfirm/BtnOK");
		Assert.Equal(12 + 20, GameActorPlayer.instance.inventory.getTotalQuantity("PowerCell"));
		tap("SimpleGUI/GuiTradeSpecial/BtnBuyFull");
		Assert.Single(Engine.openedUrls);
		Assert.True(Engine.errors.Count == 0, errs());
	}

	// J13: an item dropped from the inventory lies in the scene, is kept with it while the player is away,
	// and is picked up again.
	[Fact]
	public void J13_DroppedItemStaysInItsSceneAndIsPickedUp()
	{
		newGame();
		Inventory inv = GameActorPlayer.instance.inventory;
		tap("SimpleGUI/GuiGame/BtnInventory");
		tapTile("SimpleGUI/GuiInventory/Items", "FuelCell");
		tap("SimpleGUI/GuiInventory/Actions/BtnDrop");     // the selection's actions are put in the action row
		tap("SimpleGUI/GuiConfirm/BtnOK");
		tap("SimpleGUI/GuiMenuTabs/TabResume");
		Assert.Equal(0, inv.getTotalQuantity("FuelCell"));
		Assert.Equal("FuelCell", ((WorldItem)Object.FindObjectOfType(typeof(WorldItem))).itemId);

		Engine.Frames(70);
		GameObject.Find("ToMine").SendMessage("OnTriggerEnter", GameActorPlayer.instance.getCharacterController());
		Assert.True(Host.Boot.runUntilScene("mine", 300));
		Engine.Frames(70);
		Assert.Null(Object.FindObjectOfType(typeof(WorldItem)));
		GameObject.Find("ToIntro").SendMessage("OnTriggerEnter", GameActorPlayer.instance.getCharacterController());
		Assert.True(Host.Boot.runUntilScene("IntroMine", 300));
		Engine.Frames(10);
		Object[] items = Object.FindObjectsOfType(typeof(WorldItem));
		Assert.Single(items);
		((WorldItem)items[0]).SendMessage("onActivate");
		Engine.Frames(2);
		Assert.Equal(1, inv.getTotalQuantity("FuelCell"));
		Assert.Null(Object.FindObjectOfType(typeof(WorldItem)));
		Assert.True(Engine.errors.Count == 0, errs());
	}

	// J07: a HUD button dragged on the layout screen keeps its new place at the next start; Reset puts it back.
	[Fact]
	public void J07_CustomLayoutIsKeptAcrossStarts()
	{
		bootToMenu();
		tap("SimpleGUI/GuiMainMenuSimple/BtnOptions");
		tap("SimpleGUI/GuiMenuOptions/BtnLayout");
		Assert.True(tagShown("GuiCustomLayout"), errs());
		Transform jump = GameObject.Find("SimpleGUI/GuiCustomLayout/BtnJump").transform;
		Vector3 before = jump.position;
		Vector2 pos = SimpleGUI.instance.getCamera().WorldToScreenPoint(before);
		Input.AddTouch(0, pos, TouchPhase.Began);
		Engine.Frame();
		Input.AddTouch(0, pos + new Vector2(-200, -100), TouchPhase.Moved);
		Engine.Frame();
		Input.AddTouch(0, pos + new Vector2(-200, -100), TouchPhase.Ended);
		Engine.Frame();
		Vector3 moved = jump.position;
		Assert.NotEqual(before, moved);

		bootToMenu();
		tap("SimpleGUI/GuiMainMenuSimple/BtnOptions");
		tap("SimpleGUI/GuiMenuOptions/BtnLayout");
		jump = GameObject.Find("SimpleGUI/GuiCustomLayout/BtnJump").transform;
		Assert.Equal(moved, jump.position);
		tap("SimpleGUI/GuiCustomLayout/BtnReset");
		Assert.Equal(before, jump.position);
		tap("SimpleGUI/GuiCustomLayout/BtnDone");
		Assert.True(tagShown("GuiMenuOptions"));
		Assert.True(Engine.errors.Count == 0, errs());
	}

	// J05 from the load list: the slots are labelled from their saves; an empty slot loads nothing, a saved one loads.
	[Fact]
	public void J05_LoadListLoadsTheChosenSlot()
	{
		newGame();
		tap("SimpleGUI/GuiGame/BtnMenu");
		tap("SimpleGUI/GuiGameMenu/BtnMainMenu");
		tap("SimpleGUI/GuiConfirm/BtnOK");
		Assert.True(Host.Boot.runUntilScene("MainMenu", 10));
		Engine.Frames(10);
		tap("SimpleGUI/GuiMainMenu/BtnLoadGame");
		SimpleGUIElement slot0 = GameObject.Find("SimpleGUI/GuiLoadGame/GameList/Slot0").GetComponent<SimpleGUIElement>();
		Assert.Equal(FileMgr.getNewestSaveGameFilename(0), slot0.elemData2);
		Assert.Null(GameObject.Find("SimpleGUI/GuiLoadGame/GameList/Slot1").GetComponent<SimpleGUIElement>().elemData2);

		tap("SimpleGUI/GuiLoadGame/GameList/Slot1");
		tap("SimpleGUI/GuiLoadGame/BtnLoad");
		Engine.Frames(60);
		Assert.Equal("MainMenu", Engine.loadedLevelName);

		tap("SimpleGUI/GuiLoadGame/GameList/Slot0");
		tap("SimpleGUI/GuiLoadGame/BtnLoad");
		bool ok = Host.Boot.runUntilScene("IntroMine", 300);
		Assert.True(ok && Engine.errors.Count == 0, errs());
		Assert.Equal(MyGameMgr.GlobalState.PLAY, MyGameMgr.globalState);
	}
}

// Records the callbacks GameMgr sends, in order.
public class RecordingBehaviour : GameBehaviour
{
	public System.Collections.Generic.List<string> calls = new System.Collections.Generic.List<string>();
	public override void onGameInit(InitLevel level) { calls.Add("init " + level); }
	public override void onUpdate() { calls.Add("update"); }
	public override void onFrame() { calls.Add("frame"); }
	public override void onGameTick() { calls.Add("tick"); }
	public override void onGameSave() { calls.Add("save"); }
	public override void onGameLoad() { calls.Add("load"); }
	public override void onSceneChange() { calls.Add("scene"); }
	public override void onGameUnpause() { calls.Add("unpause"); }
}

[Collection("Engine")]
public class CoreRuleTests : GameTest
{
	static MyGameMgr newGameMgr()
	{
		MyGameMgr mgr = null;
		Engine.Build(() => mgr = new GameObject("MyGameMgr").AddComponent<MyGameMgr>());
		return mgr;
	}

	static RecordingBehaviour newBehaviour(float interval)
	{
		RecordingBehaviour b = new GameObject("b").AddComponent<RecordingBehaviour>();
		GameMgr.registerGameBehaviour(b, interval);
		return b;
	}

	[Fact]
	public void GameMgrInitsInLevelOrderThenUpdatesAtInterval()
	{
		MyGameMgr mgr = newGameMgr();
		RecordingBehaviour b = newBehaviour(0.5f);
		Engine.Frame();
		Assert.Equal(new[] { "init INIT_LEVEL_CORE", "init ZERO", "init ONE", "init TWO", "init THREE" }, b.calls);
		b.calls.Clear();
		Engine.Frames(30);        // one second at 30 fps: two updates, no game tick outside play
		Assert.Equal(2, b.calls.Count(c => c == "update"));
		Assert.DoesNotContain("tick", b.calls);
		Assert.DoesNotContain("frame", b.calls);

		MyGameMgr.globalState = MyGameMgr.GlobalState.PLAY;
		b.updateFrame = true;
		b.calls.Clear();
		Engine.Frames(30);
		Assert.Equal(30, b.calls.Count(c => c == "frame"));
		Assert.Equal(1, b.calls.Count(c => c == "tick"));
		Assert.Equal(1, MyGameMgr.gameTick);
	}

	[Fact]
	public void GameMgrPausesDropsDestroyedAndForgetsEarlierBoots()
	{
		MyGameMgr mgr = newGameMgr();
		RecordingBehaviour b = newBehaviour(0.1f);
		RecordingBehaviour gone = newBehaviour(0.1f);
		Engine.Frame();
		Object.Destroy(gone.gameObject);
		mgr.pauseGame();
		b.calls.Clear();
		Engine.Frames(10);
		Assert.Empty(b.calls);
		mgr.unpauseGame();
		mgr.notifySaveGame();
		Assert.Equal(new[] { "unpause", "save" }, b.calls);
		Assert.DoesNotContain("unpause", gone.calls);

		// a new start: the earlier boot's behaviours are destroyed and never called again
		Engine.Reset();
		MyGameMgr mgr2 = newGameMgr();
		b.calls.Clear();
		Engine.Frames(10);
		mgr2.notifyLoadGame();
		Assert.Empty(b.calls);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void DataTableOfEveryTypeSurvivesSaveFileRoundTrip()
	{
		FileMgr.initDirectories();
		DataMgr dm = new DataMgr();
		DataTable t = dm.getDataTable("Player", true);
		t.setString("s", "text");
		t.setString("none", null);
		t.setInt("n", 42);
		t.setBool("b", true);
		t.setFloat("f", 0.5f);
		t.setVector3("v", new Vector3(1, 2, 3));
		DataStringList list = new DataStringList();
		list.Add("a"); list.Add("b");
		t.setDataStringList("l", list);
		dm.getDataTable("Temp", true).persistent = false;
		dm.clearNonPersistentData();

		FileWriteStream fs = FileMgr.getSaveGameStream();
		dm.saveToStream(fs);
		fs.close();
		string name = FileMgr.getNewSaveFilename(1) + "_7_3";
		FileMgr.saveMemoryStream(fs.ms, name);

		DataMgr back = new DataMgr();
		FileReadStream rs = FileMgr.getFileReadStream(FileMgr.getNewestSaveGameFilename(1));
		back.loadFromStream(rs);
		rs.close();
		Assert.False(back.hasDataTable("Temp"));
		DataTable r = back.getDataTable("Player", false);
		Assert.Equal("text", r.getString("s"));
		Assert.Null(r.getString("none"));
		Assert.Contains("n=42", r.ToString());
		Assert.Equal(42, r.getInt("n"));
		Assert.True(r.getBool("b"));
		Assert.Equal(0.5f, r.getFloat("f"));
		Assert.Equal(new Vector3(1, 2, 3), r.getVector3("v"));
		Assert.Equal(new[] { "a", "b" }, (DataStringList)r.getHashtable()["l"]);
		Assert.True(r.persistent);
		Assert.Equal("Level 7\nAurora Colony", GameConfig.getSaveDesc(1));
	}

	[Fact]
	public void SlotKeepsTenNewestSavesAndOthersSlotsApart()
	{
		FileMgr.initDirectories();
		Assert.Null(FileMgr.getNewestSaveGameFilename(0));
		Assert.Equal("Empty", GameConfig.getSaveDesc(0));
		string last = null;
		for (int i = 1; i <= 12; i++) {
			last = FileMgr.getNewSaveFilename(0) + "_" + i + "_1";
			FileMgr.saveMemoryStream(new MemoryStream(new byte[] { 1 }), last);
			FileMgr.trimDirectoryFiles(0, GameState.MAX_SAVES_PER_SLOT);
		}
		FileMgr.saveMemoryStream(new MemoryStream(new byte[] { 1 }), FileMgr.getNewSaveFilename(2) + "_1_1");
		Assert.Equal(10, Directory.GetFiles(FileMgr.getSlotDirectory(0)).Length);
		Assert.Equal(last, FileMgr.getNewestSaveGameFilename(0));
		Assert.Equal("Level 12\nIntro", GameConfig.getSaveDesc(0));
		Assert.DoesNotContain(FileMgr.getSaveGameFilenames(0), n => n.Split('_')[2] == "1" || n.Split('_')[2] == "2");
	}

	[Fact]
	public void OptionGameVarIsSavedUnderTheKeyItIsReadFrom()
	{
		GameVarMgr.registerOptionInt("OptionSpeed", new[] { "Slow", "Fast" }, new[] { 1, 2 }, 0);
		GameVarMgr.cycleOptionVar("OptionSpeed");
		GameVarMgr.saveGameVars();
		Engine.Reset();             // a new start reads PlayerPrefs from the file again
		GameVarMgr.registerOptionInt("OptionSpeed", new[] { "Slow", "Fast" }, new[] { 1, 2 }, 0);
		Assert.Equal("Fast", GameVarMgr.getOptionDesc("OptionSpeed"));
		Assert.Equal(2, GameVarMgr.getInt("OptionSpeed"));
	}

	// definitions are written with '.' decimals: a player's culture with ',' decimals must not misread them
	[Fact]
	public void DefinitionsReadTheSameUnderAnyCulture()
	{
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try {
			Host.Boot.start();
			Assert.True(Host.Boot.runUntilScene("MainMenu", 200));
			Assert.Equal(0.3f, ItemDefMgr.getItemDef("MedKit").weight);
		}
		finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
	}

	// Persister objects keep their place through a save and a load (GameMgr calls them by message)
	[Fact]
	public void PersisterIsSavedAfterTheBehavioursAndRestoredOnLoad()
	{
		MyGameMgr mgr = newGameMgr();
		Persister door = null;
		Engine.Build(() => {
			new GameObject("GameDataMgr").AddComponent<GameDataMgr>();
			door = new GameObject("Door").AddComponent<Persister>();
			door.persistId = "Door";
			door.restoreTransform = true;
		});
		mgr.notifyLoadGame();
		door.transform.position = new Vector3(1, 2, 3);
		door.userDataInt1 = 7;
		mgr.notifySaveGame();
		door.transform.position = Vector3.zero;
		door.userDataInt1 = 0;
		mgr.notifyLoadGame();
		Assert.Equal(new Vector3(1, 2, 3), door.transform.position);
		Assert.Equal(7, door.userDataInt1);
		Assert.Empty(Engine.errors);
	}
}
