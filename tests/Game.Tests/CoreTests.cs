// Core framework jobs: boot, menu, new game, save/load, options, HUD layout, ads, IAP shop,
// world items, scene travel, camera modes, music, VR; then the rules they rest on.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests that drive the whole game through the test engine by tapping GUI paths, stepping frames
/// and walking the player, then check game state, saves and the error list. `CoreTests` runs player
/// journeys from the menus; `CoreRuleTests` builds the managers directly and checks the rules
/// underneath. `RecordingBehaviour` logs each `GameMgr` callback in the order it arrives. The
/// `Engine` collection keeps these classes from running in parallel, since they share static state:
/// `Engine.errors`, `PlayerPrefs`, save slots and the `MyGameMgr` statics.
/// </summary>
[Collection("Engine")]
public class CoreTests : GameTest
{
	/// <summary>
	/// Builds the message shown when an assertion fails: the loaded level's name, then at most the
	/// first six recorded errors with a "----" line between each.
	/// </summary>
	static string errs() { return Engine.loadedLevelName + "\n" + string.Join("\n----\n", Engine.errors.Take(6)); }

	static bool tagShown(string tag)
	{
		// True only when at least one object with the tag has an enabled `SimpleGUIElement`.
		// Tagged objects without that component are ignored, and a tag whose elements are all
		// disabled counts as hidden.
		return GameObject.FindGameObjectsWithTag(tag).Any(g => g.GetComponent<SimpleGUIElement>() != null && g.GetComponent<SimpleGUIElement>().isEnabled);
	}
	// the right end of a slider (options sliders are 0.3 screens wide; the position is their centre)
	static void slideToMax(string path)
	{
		// On a 1280-pixel-wide screen this taps 0.15 × 1280 − 2 = 190 pixels right of the centre.
		// That is two pixels inside the right end, so the tap still lands on the slider.
		tap(screenPos(gui(path).transform.position) + new Vector2(Screen.width * 0.15f - 2, 0));
	}

	// the tile of a container showing the item
	static void tapTile(string containerPath, string itemId)
	{
		// The first enabled tile whose data object is an `ItemInstance` of the given definition id
		// gets tapped at the centre of its world bounds. Tiles holding other data, or none, are
		// skipped.
		foreach (SimpleObject tile in GameObject.Find("SimpleGUI/" + containerPath).GetComponentsInChildren<SimpleObject>()) {
			ItemInstance item = tile.getDataObject() as ItemInstance;
			if (tile.isEnabled && item != null && item.def.id == itemId) {
				tap(screenPos(tile.getWorldBounds().center));
				return;
			}
		}
		// Reached only when no enabled tile matches, so the test stops with the item id instead of
		// going on with nothing selected.
		Assert.Fail("no tile for " + itemId);
	}

	[Fact]
	public void J01_BootReachesMainMenu()
	{
		bootToMenu();
		// Boot must record no error; on failure the message lists the level and the first errors.
		Assert.True(Engine.errors.Count == 0, errs());
		Assert.True(tagShown(MyGameMgr.TAG_GUI_MAIN_MENU_SIMPLE));
		// With no save yet, only the simple menu is up. J04 checks the opposite case once a save
		// exists.
		Assert.False(tagShown(MyGameMgr.TAG_GUI_MAIN_MENU));
		// One known entry from each definition table proves the definition data loaded at boot.
		Assert.NotNull(ItemDefMgr.getItemDef("LightRifle"));
		Assert.NotNull(NpcDefMgr.getNpcDef("Foreman"));
		Assert.NotNull(DialogDefMgr.getDialogDef("ForemanMain"));
		Assert.NotNull(QuestDefMgr.getQuestDef("Main"));
		Assert.NotNull(LocationDefMgr.getLocationDef("SouthAven"));
		Assert.NotNull(TalentDefMgr.getTalentDef("SecondWind"));
		Assert.NotNull(ClassDefMgr.getCharClassDef("Soldier"));
		Assert.True(LootDefMgr.verifyLootItems());
		Assert.Equal(MyGameMgr.GlobalState.MENU, MyGameMgr.globalState);
		// the player kept from the start scene stands on the menu's ground while the menu waits
		int health = player.currentHealth;
		// 300 frames is ten seconds at 30 fps. Unchanged health and a grounded controller show he
		// landed on the menu scene's ground and took no harm.
		Engine.Frames(300);
		Assert.True(player.getCharacterController().isGrounded);
		Assert.Equal(health, player.currentHealth);
	}

	[Fact]
	public void J03_NewGameLandsInIntroMineAndSaves()
	{
		bootToMenu();
		tap("GuiMainMenuSimple/BtnNewGame");
		bool ok = Host.Boot.runUntilScene("IntroMine", 300);
		Engine.Frames(10);
		// The scene result and the error list are asserted together after ten settling frames, so
		// a failed load still reports its errors.
		Assert.True(ok && Engine.errors.Count == 0, errs());
		GameActorPlayer p = player;
		Assert.Equal("IntroMine", p.currentScene);
		Assert.Equal(MyGameMgr.GlobalState.PLAY, MyGameMgr.globalState);
		Assert.Equal(1, p.level);
		// The new-game kit is 150 gold and the light rifle in the primary slot, with the main
		// quest started.
		Assert.Equal(150, p.inventory.getGold());
		Assert.Equal("LightRifle", p.inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY).def.id);
		Assert.NotNull(p.questMgr.getQuestInstance("Main"));
		Assert.NotNull(FileMgr.getNewestSaveGameFilename(0));
		// The autosave written on arrival describes itself as the level, a line break, then the
		// location name.
		Assert.Equal("Level 1\nIntro", GameConfig.getSaveDesc(0));
	}

	// J04, J05: saved from the game menu, then back to the main menu without saving; Continue brings the save back.
	[Fact]
	public void J04_J05_SavedGameComesBackOnContinue()
	{
		playNewGame();
		GameActorPlayer p = player;
		p.inventory.setGold(500);
		p.inventory.addItemInstance(ItemDefMgr.getItemDef("MedKit"));
		p.achievementMgr.ensureAchievement("MetForeman");
		// Only x and z are compared after the reload, so the height can settle to the ground.
		p.myTransform.position = new Vector3(1900, -131, 150);
		// The count is taken before saving, so the assertion below proves the save button adds
		// exactly one file.
		int saves = FileMgr.getSaveGameFilenames(0).Count;
		tap("GuiGame/BtnMenu");
		tap("GuiGameMenu/BtnSave");
		Assert.Equal(saves + 1, FileMgr.getSaveGameFilenames(0).Count);

		// These changes come after the save and are never written. Seeing 500 gold and the MedKit
		// again after Continue shows the values came from the file.
		p.inventory.setGold(0);
		p.inventory.clearItemId("MedKit");
		tap("GuiGameMenu/BtnMainMenu");
		tap("GuiConfirm/BtnOK");
		Assert.True(Host.Boot.runUntilScene("MainMenu", 10));
		Engine.Frames(10);
		// J01 with a save: the menu cut-scene shows the full menu alone, seen from its camera position
		Assert.True(tagShown(MyGameMgr.TAG_GUI_MAIN_MENU), errs());
		Assert.False(tagShown(MyGameMgr.TAG_GUI_MAIN_MENU_SIMPLE));
		Assert.False(shown("GuiGame/BtnInventory"));
		// The camera sits exactly on the scene's CameraPosition object while the menu cut-scene
		// shows.
		Assert.Equal(GameObject.Find("CameraPosition").transform.position, Camera.main.transform.position);
		tap("GuiMainMenu/BtnContinue");
		bool ok = Host.Boot.runUntilScene("IntroMine", 300);
		Engine.Frames(10);
		Assert.True(ok && Engine.errors.Count == 0, errs());
		// The same player object `p` is checked after the load, because the player is kept across
		// scenes.
		Assert.Equal(500, p.inventory.getGold());
		Assert.Equal(1, p.inventory.getTotalQuantity("MedKit"));
		Assert.True(p.achievementMgr.verifyAchievement("MetForeman"));
		Assert.Equal(1900f, p.myTransform.position.x);
		Assert.Equal(150f, p.myTransform.position.z);
	}

	[Fact]
	public void J38_ZoneConnectionSavesAndLandsAtLinkTarget()
	{
		playNewGame();
		Engine.Frames(70);      // a zone connection arms 2 s after its scene starts
		int saves = FileMgr.getSaveGameFilenames(0).Count;
		// ToMine lies to the player's right: the stick pushed right walks him into it
		Assert.True(walk(new Vector2(80f, 0f), () => Engine.loadedLevelName != "IntroMine"));
		bool ok = Host.Boot.runUntilScene("mine", 300);
		Engine.Frames(10);
		Assert.True(ok && Engine.errors.Count == 0, errs());
		Assert.Equal("mine", player.currentScene);
		// The player arrives at the FromIntro link target; x and z must match exactly.
		Vector3 target = GameObject.Find("FromIntro").transform.position;
		Assert.Equal(target.x, player.myTransform.position.x);
		Assert.Equal(target.z, player.myTransform.position.z);
		// Crossing a zone connection writes one save of its own.
		Assert.Equal(saves + 1, FileMgr.getSaveGameFilenames(0).Count);

		// and back: ToIntro is behind him where he arrives
		Engine.Frames(70);
		Assert.True(walk(new Vector2(0f, -80f), () => Engine.loadedLevelName != "mine"));
		Assert.True(Host.Boot.runUntilScene("IntroMine", 300));
		Engine.Frames(10);
		// The way back lands on FromMine, compared on the flattened position.
		Assert.Equal(flat(GameObject.Find("FromMine").transform.position), flat(player.myTransform.position));
		Assert.True(Engine.errors.Count == 0, errs());
	}

	[Fact]
	public void J49_CutSceneSwitchesCameraAndRestoresIt()
	{
		playNewGame();
		Assert.Equal(CameraMgr.Mode.Third, CameraMgr.instance.cameraModeId);
		Assert.True(walk(new Vector2(-80f, 0f), () => CutScene.cutSceneIsRunning));     // MineLookout lies to his left
		// A few frames let the cut-scene take the camera into free mode.
		Engine.Frames(5);
		Assert.Equal(CameraMgr.Mode.Free, CameraMgr.instance.cameraModeId);
		// About five seconds at 30 fps; by then the cut-scene has ended and handed the camera
		// back.
		Engine.Frames(150);
		Assert.True(Engine.errors.Count == 0, errs());
		Assert.Equal(CameraMgr.Mode.Third, CameraMgr.instance.cameraModeId);
		Assert.False(CutScene.cutSceneIsRunning);
		// From the restored third-person mode, the camera button steps to first person.
		tap("GuiGame/BtnCameraMode");
		Assert.Equal(CameraMgr.Mode.First, CameraMgr.instance.cameraModeId);
	}

	[Fact]
	public void J50_MusicFollowsTheScene()
	{
		bootToMenu();
		AudioSource music = MusicMgr.instance.GetComponent<AudioSource>();
		// Forty frames give the menu clip time to be picked.
		Engine.Frames(40);
		Assert.Equal("menu", music.clip.name);
		tap("GuiMainMenuSimple/BtnNewGame");
		Assert.True(Host.Boot.runUntilScene("IntroMine", 300));
		Engine.Frames(300);
		Assert.Equal("intro", music.clip.name);
		Assert.True(music.isPlaying);           // the music source loops its clip
		// The intro is passed first; the 70 frames then let the zone connection arm before he
		// walks into it.
		passIntro();
		Engine.Frames(70);
		Assert.True(walk(new Vector2(80f, 0f), () => Engine.loadedLevelName != "IntroMine"));
		Assert.True(Host.Boot.runUntilScene("mine", 300));
		Engine.Frames(300);
		Assert.Equal("mine", music.clip.name);
		Assert.True(music.isPlaying);
		Assert.True(Engine.errors.Count == 0, errs());
	}

	[Fact]
	public void J50_MusicKeepsItsVolumeWhenNewGameStartsDuringTheMenuFade()
	{
		bootToMenu();                                // the menu music is still fading in
		AudioSource music = MusicMgr.instance.GetComponent<AudioSource>();
		tap("GuiMainMenuSimple/BtnNewGame");
		Assert.True(Host.Boot.runUntilScene("IntroMine", 300));
		Engine.Frames(300);
		Assert.Equal("intro", music.clip.name);
		// Starting a new game while the menu music fades in must not leave the volume partway up.
		Assert.Equal(MyGameMgr.DEFAULT_MUSIC_VOLUME, music.volume);
		Assert.True(Engine.errors.Count == 0, errs());
	}

	[Fact]
	public void J51_AdOwedAtStartIsWatchedBeforeTheMenu()
	{
		// A stored flag of 1 marks an ad as owed before the boot, so the ad screen comes before
		// the menu.
		PlayerPrefs.SetInt(AdMgr.PROP_AD_WATCH, 1);
		bootToMenu();
		Assert.True(tagShown(MyGameMgr.TAG_GUI_AD));
		Assert.False(tagShown(MyGameMgr.TAG_GUI_MAIN_MENU_SIMPLE));
		tap("GuiAd/BtnWatchAd");
		Assert.True(tagShown(MyGameMgr.TAG_GUI_MAIN_MENU_SIMPLE));
		Assert.False(AdMgr.instance.needAdWatch);
		Engine.Reset();
		// After a reset the key reads 0 even though the default asked for is 1. The flag was
		// written back as 0, not just removed.
		Assert.Equal(0, PlayerPrefs.GetInt(AdMgr.PROP_AD_WATCH, 1));
	}

	[Fact]
	public void J54_VrBuildUsesVrCameras()
	{
		// Set before the game is built, so the camera handlers and world highlights are made for
		// VR.
		MyGameMgr.isVR = true;
		playNewGame();
		Assert.IsType<CameraModeVR>(CameraMgr.instance.getCameraModeHandler(CameraMgr.Mode.First));
		Assert.IsType<CameraModeVR>(CameraMgr.instance.getCameraModeHandler(CameraMgr.Mode.Third));
		Assert.NotNull(GameObject.Find("ToMine").GetComponent<WorldHilight>());
		Assert.True(Engine.errors.Count == 0, errs());
	}

	[Fact]
	public void J06_OptionsAreAppliedAndReadBackAtNextStart()
	{
		bootToMenu();
		// Set after boot but before the options open, so the Tegra text is written with level 4.
		GameMgr.TEGRA_LEVEL = 4;      // a Tegra 4 device: the options name it
		tap("GuiMainMenuSimple/BtnOptions");
		Assert.True(tagShown("GuiMenuOptions"), errs());
		// One frame lets the options screen fill its text before it is read.
		Engine.Frame();
		Assert.Equal("Game powered by NVIDIA Tegra 4 for great graphics quality", MyGameMgr.getInstance().txtTegraInfo.text);
		Assert.True(shown("GuiMenuOptions/TegraInfo"));
		tap("GuiMenuOptions/InvertY");
		tap("GuiMenuOptions/AttackStyle");
		// Each slider is pushed to its right end. The values read after Apply are volume 1,
		// sensitivity 50 and view factor 1.5.
		slideToMax("GuiMenuOptions/Volume");
		slideToMax("GuiMenuOptions/Sensitivity");
		slideToMax("GuiMenuOptions/ViewDistance");
		tap("GuiMenuOptions/BtnApply");
		Assert.True(tagShown(MyGameMgr.TAG_GUI_MAIN_MENU_SIMPLE));
		Assert.True(MyGameMgr.optionInvertY);
		Assert.Equal(MyGameMgr.ATTACK_STYLE_SWIPE, MyGameMgr.ATTACK_STYLE);
		Assert.Equal(1f, MusicMgr.instance.GetComponent<AudioSource>().volume);
		Assert.Equal(50f, GameObject.Find("SwipeLook").GetComponent<SwipeLook>().sensitivity);
		Assert.Equal(1.5f, MyGameMgr.VIEW_FACTOR);

		// The statics are reset in memory only, so the second boot has to restore them from the
		// stored options.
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
		playNewGame();
		tap("GuiGame/BtnMenu");
		tap("GuiGameMenu/BtnShop");
		Assert.True(tagShown(MyGameMgr.TAG_GUI_TRADE_SPECIAL), errs());
		int gold = player.inventory.getGold();
		tapTile("GuiTradeSpecial/Items", "CreditPack");
		tap("GuiTradeSpecial/BtnBuy");
		tap("GuiConfirm/BtnOK");
		// A credit pack adds 500 gold.
		Assert.Equal(gold + 500, player.inventory.getGold());
		tapTile("GuiTradeSpecial/Items", "PowerCellCrate");
		tap("GuiTradeSpecial/BtnBuy");
		tap("GuiConfirm/BtnOK");
		// The 12 power cells of the start kit plus 20 from the crate.
		Assert.Equal(12 + 20, player.inventory.getTotalQuantity("PowerCell"));
		tap("GuiTradeSpecial/BtnBuyFull");
		// The full-game button opens exactly one URL and grants nothing in game.
		Assert.Single(Engine.openedUrls);
		Assert.True(Engine.errors.Count == 0, errs());
	}

	// J13: an item dropped from the inventory lies in the scene, is kept with it while the player is away,
	// and is picked up again, the whole stack.
	[Fact]
	public void J13_DroppedItemStaysInItsSceneAndIsPickedUp()
	{
		playNewGame();
		Inventory inv = player.inventory;
		Assert.Equal(2, inv.getTotalQuantity("FuelCell"));       // the start kit's stack
		tap("GuiGame/BtnInventory");
		tapTile("GuiInventory/Items", "FuelCell");
		tap("GuiInventory/Actions/BtnDrop");     // the selection's actions are put in the action row
		tap("GuiConfirm/BtnOK");
		tap("GuiMenuTabs/TabResume");
		// The whole stack leaves the inventory and becomes a single world item.
		Assert.Equal(0, inv.getTotalQuantity("FuelCell"));
		Assert.Equal("FuelCell", ((WorldItem)Object.FindObjectOfType(typeof(WorldItem))).itemId);

		Engine.Frames(70);
		// Here the trigger is entered directly instead of walking into it.
		enterTrigger("ToMine");
		Assert.True(Host.Boot.runUntilScene("mine", 300));
		Engine.Frames(70);
		// The dropped item belongs to IntroMine and must not appear in the mine.
		Assert.Null(Object.FindObjectOfType(typeof(WorldItem)));
		enterTrigger("ToIntro");
		Assert.True(Host.Boot.runUntilScene("IntroMine", 300));
		Engine.Frames(10);
		Object[] items = Object.FindObjectsOfType(typeof(WorldItem));
		// Coming back restores exactly one item, not a copy for each visit.
		Assert.Single(items);
		// it lies on the ground ahead of where he arrives: he walks up to it, looks down at it and taps it
		WorldItem item = (WorldItem)items[0];
		// He walks forward until he is within 2.8 units of the item, close enough for the tap to
		// pick it up.
		Assert.True(walk(new Vector2(0f, 80f), () => Vector3.Distance(item.transform.position, player.myTransform.position) < 2.8f));
		lookDown();
		tap(item.gameObject);
		Engine.Frames(2);
		// Both cells come back, and no world item is left behind.
		Assert.Equal(2, inv.getTotalQuantity("FuelCell"));
		Assert.Null(Object.FindObjectOfType(typeof(WorldItem)));
		Assert.True(Engine.errors.Count == 0, errs());
	}

	// J07: a HUD button dragged on the layout screen keeps its new place at the next start; Reset puts it back.
	[Fact]
	public void J07_CustomLayoutIsKeptAcrossStarts()
	{
		bootToMenu();
		tap("GuiMainMenuSimple/BtnOptions");
		tap("GuiMenuOptions/BtnLayout");
		Assert.True(tagShown("GuiCustomLayout"), errs());
		Transform jump = GameObject.Find("SimpleGUI/GuiCustomLayout/BtnJump").transform;
		Vector3 before = jump.position;
		Vector2 pos = screenPos(before);
		// Began, moved by (−200, −100), then ended, with a frame after each phase, so the layout
		// screen handles every phase of the drag.
		Input.AddTouch(0, pos, TouchPhase.Began);
		Engine.Frame();
		Input.AddTouch(0, pos + new Vector2(-200, -100), TouchPhase.Moved);
		Engine.Frame();
		Input.AddTouch(0, pos + new Vector2(-200, -100), TouchPhase.Ended);
		Engine.Frame();
		Vector3 moved = jump.position;
		Assert.NotEqual(before, moved);

		// A fresh boot must read the dragged position back from storage.
		bootToMenu();
		tap("GuiMainMenuSimple/BtnOptions");
		tap("GuiMenuOptions/BtnLayout");
		jump = GameObject.Find("SimpleGUI/GuiCustomLayout/BtnJump").transform;
		Assert.Equal(moved, jump.position);
		tap("GuiCustomLayout/BtnReset");
		// Reset returns the button to its place before the drag, even across the restart.
		Assert.Equal(before, jump.position);
		tap("GuiCustomLayout/BtnDone");
		Assert.True(tagShown("GuiMenuOptions"));
		Assert.True(Engine.errors.Count == 0, errs());
	}

	// from play through the game menu, saved, back to the main menu
	static void saveToMainMenu()
	{
		// Unlike J04, this helper saves and then leaves in one go, waiting for the main menu and
		// ten settling frames.
		tap("GuiGame/BtnMenu");
		tap("GuiGameMenu/BtnSave");
		tap("GuiGameMenu/BtnMainMenu");
		tap("GuiConfirm/BtnOK");
		Assert.True(Host.Boot.runUntilScene("MainMenu", 10));
		Engine.Frames(10);
	}

	/// <summary>
	/// Picks a slot by its child name under GameList, then presses Load.
	/// </summary>
	static void loadFromList(string slot)
	{
		tap("GuiMainMenu/BtnLoadGame");
		tap("GuiLoadGame/GameList/" + slot);
		tap("GuiLoadGame/BtnLoad");
	}

	// J05 from the load list: a second new game takes an empty slot; each saved slot loads its own game, an empty
	// one nothing.
	[Fact]
	public void J05_TwoGamesLoadFromTheirOwnSlots()
	{
		playNewGame();
		player.inventory.setGold(500);
		// The first game is saved with 500 gold and the second with 700, which the loads below
		// tell apart.
		saveToMainMenu();
		tap("GuiMainMenu/BtnNewGame");
		runUntilInPlay();
		passIntro();
		player.inventory.setGold(700);
		saveToMainMenu();

		// Slot2 was never saved. After 60 frames the main menu is still loaded, so loading an
		// empty slot starts nothing.
		loadFromList("Slot2");
		Engine.Frames(60);
		Assert.Equal("MainMenu", Engine.loadedLevelName);

		// The load screen is left and opened again before each pick.
		tap("GuiLoadGame/BtnBack");
		loadFromList("Slot0");
		runUntilInPlay();
		Assert.Equal(500, player.inventory.getGold());
		saveToMainMenu();
		loadFromList("Slot1");
		runUntilInPlay();
		Assert.Equal(700, player.inventory.getGold());
		Assert.True(Engine.errors.Count == 0, errs());
	}
}

// Records the callbacks GameMgr sends, in order.
public class RecordingBehaviour : GameBehaviour
{
	/// <summary>
	/// Each override appends one fixed word. Init also adds the level's name, so the list gives
	/// both the kinds of call and their order.
	/// </summary>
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

/// <summary>
/// Checks the rules the journeys rest on, building the game manager, behaviours, data tables and
/// save files directly rather than through menus.
/// </summary>
[Collection("Engine")]
public class CoreRuleTests : GameTest
{
	static MyGameMgr newGameMgr()
	{
		MyGameMgr mgr = null;
		// The component is created inside the `Engine.Build` callback; the local captures it so
		// the caller gets the new manager.
		Engine.Build(() => mgr = new GameObject("MyGameMgr").AddComponent<MyGameMgr>());
		return mgr;
	}

	static RecordingBehaviour newBehaviour(float interval)
	{
		RecordingBehaviour b = new GameObject("b").AddComponent<RecordingBehaviour>();
		// The interval is in seconds: 0.5 gives two updates over one second of frames.
		GameMgr.registerGameBehaviour(b, interval);
		return b;
	}

	[Fact]
	public void GameMgrInitsInLevelOrderThenUpdatesAtInterval()
	{
		MyGameMgr mgr = newGameMgr();
		RecordingBehaviour b = newBehaviour(0.5f);
		Engine.Frame();
		// All init levels arrive within the first frame, one call each, core first and then zero
		// to three.
		Assert.Equal(new[] { "init INIT_LEVEL_CORE", "init ZERO", "init ONE", "init TWO", "init THREE" }, b.calls);
		b.calls.Clear();
		Engine.Frames(30);        // one second at 30 fps: two updates, no game tick outside play
		Assert.Equal(2, b.calls.Count(c => c == "update"));
		Assert.DoesNotContain("tick", b.calls);
		Assert.DoesNotContain("frame", b.calls);

		MyGameMgr.globalState = MyGameMgr.GlobalState.PLAY;
		// `updateFrame` opts the behaviour into a call every frame: 30 frames give 30 "frame"
		// entries.
		b.updateFrame = true;
		b.calls.Clear();
		Engine.Frames(30);
		Assert.Equal(30, b.calls.Count(c => c == "frame"));
		// In play, 30 frames give exactly one game tick, and the global tick counter reaches 1.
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
		// Destroyed after init, so later calls must skip it.
		Object.Destroy(gone.gameObject);
		mgr.pauseGame();
		b.calls.Clear();
		// While paused, ten frames deliver nothing at all to the behaviour.
		Engine.Frames(10);
		Assert.Empty(b.calls);
		mgr.unpauseGame();
		mgr.notifySaveGame();
		// Unpause and save reach the living behaviour in the order they were called.
		Assert.Equal(new[] { "unpause", "save" }, b.calls);
		Assert.DoesNotContain("unpause", gone.calls);

		// a new start: the earlier boot's behaviours are destroyed and never called again
		Engine.Reset();
		MyGameMgr mgr2 = newGameMgr();
		b.calls.Clear();
		Engine.Frames(10);
		// Even an explicit load notice from the new manager does not reach a behaviour from the
		// earlier boot.
		mgr2.notifyLoadGame();
		Assert.Empty(b.calls);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void DataTableOfEveryTypeSurvivesSaveFileRoundTrip()
	{
		// Slot directories must exist before any save stream is written.
		FileMgr.initDirectories();
		DataMgr dm = new DataMgr();
		DataTable t = dm.getDataTable("Player", true);
		t.setString("s", "text");
		// A null string is stored and read back as null, not as text.
		t.setString("none", null);
		t.setInt("n", 42);
		t.setBool("b", true);
		t.setFloat("f", 0.5f);
		t.setVector3("v", new Vector3(1, 2, 3));
		DataStringList list = new DataStringList();
		list.Add("a"); list.Add("b");
		t.setDataStringList("l", list);
		// The non-persistent table is cleared before saving, which is why the loaded data has no
		// Temp table.
		dm.getDataTable("Temp", true).persistent = false;
		dm.clearNonPersistentData();

		FileWriteStream fs = FileMgr.getSaveGameStream();
		dm.saveToStream(fs);
		fs.close();
		string name = FileMgr.getNewSaveFilename(1) + "_7_3";
		FileMgr.saveMemoryStream(fs.ms, name);

		DataMgr back = new DataMgr();
		// The file just written is the newest in slot 1, so it is the one read back.
		FileReadStream rs = FileMgr.getFileReadStream(FileMgr.getNewestSaveGameFilename(1));
		back.loadFromStream(rs);
		rs.close();
		Assert.False(back.hasDataTable("Temp"));
		DataTable r = back.getDataTable("Player", false);
		Assert.Equal("text", r.getString("s"));
		Assert.Null(r.getString("none"));
		Assert.Equal(42, r.getInt("n"));
		Assert.True(r.getBool("b"));
		Assert.Equal(0.5f, r.getFloat("f"));
		Assert.Equal(new Vector3(1, 2, 3), r.getVector3("v"));
		// The string list comes back in order through the table's hashtable.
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
		// Twelve saves, each followed by a trim to the slot limit, leave ten files.
		for (int i = 1; i <= 12; i++) {
			last = FileMgr.getNewSaveFilename(0) + "_" + i + "_1";
			FileMgr.saveMemoryStream(new MemoryStream(new byte[] { 1 }), last);
			FileMgr.trimDirectoryFiles(0, GameState.MAX_SAVES_PER_SLOT);
		}
		// A save in slot 2 must not count toward slot 0 or be trimmed with it.
		FileMgr.saveMemoryStream(new MemoryStream(new byte[] { 1 }), FileMgr.getNewSaveFilename(2) + "_1_1");
		Assert.Equal(10, Directory.GetFiles(FileMgr.getSlotDirectory(0)).Length);
		Assert.Equal(last, FileMgr.getNewestSaveGameFilename(0));
		Assert.Equal("Level 12\nIntro", GameConfig.getSaveDesc(0));
		// The test reads the third underscore field as the loop's i, so the two oldest saves, 1
		// and 2, are the ones removed.
		Assert.DoesNotContain(FileMgr.getSaveGameFilenames(0), n => n.Split('_')[2] == "1" || n.Split('_')[2] == "2");
	}

	[Fact]
	public void OptionGameVarIsSavedUnderTheKeyItIsReadFrom()
	{
		// The option offers Slow (1) and Fast (2), with index 0 as the default; one cycle moves it
		// to Fast.
		GameVarMgr.registerOptionInt("OptionSpeed", new[] { "Slow", "Fast" }, new[] { 1, 2 }, 0);
		GameVarMgr.cycleOptionVar("OptionSpeed");
		GameVarMgr.saveGameVars();
		Engine.Reset();             // a new start reads PlayerPrefs from the file again
		// Registering again with the same default after a restart must keep the stored Fast rather
		// than fall back to Slow.
		GameVarMgr.registerOptionInt("OptionSpeed", new[] { "Slow", "Fast" }, new[] { 1, 2 }, 0);
		Assert.Equal("Fast", GameVarMgr.getOptionDesc("OptionSpeed"));
		Assert.Equal(2, GameVarMgr.getInt("OptionSpeed"));
	}

	// definitions are written with '.' decimals: a player's culture with ',' decimals must not misread them
	[Fact]
	public void DefinitionsReadTheSameUnderAnyCulture()
	{
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		// German formatting uses ',' as its decimal separator. MedKit's weight must still parse as
		// 0.3.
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
		// A load is sent before any save, as at a scene start; the final check needs it to raise
		// no error.
		mgr.notifyLoadGame();
		door.transform.position = new Vector3(1, 2, 3);
		door.userDataInt1 = 7;
		mgr.notifySaveGame();
		// The place and the user value are reset after saving, so only the load can bring back (1,
		// 2, 3) and 7.
		door.transform.position = Vector3.zero;
		door.userDataInt1 = 0;
		mgr.notifyLoadGame();
		Assert.Equal(new Vector3(1, 2, 3), door.transform.position);
		Assert.Equal(7, door.userDataInt1);
		Assert.Empty(Engine.errors);
	}
}
