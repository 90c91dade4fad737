// GUI jobs from the program's start: taps go in through the stand-in's Input at an element's screen position
// (the GUI camera's WorldToScreenPoint) and SimpleGUI's own hit-testing; controllers through InControl.
using System;
using InControl;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class GuiJobTests : GameTest
{
	readonly InputDevice pad = new InputDevice("Gamepad");

	// an action button moves between its panel's action container and the GUI root: found by its name
	static SimpleGUIElement named(string name) { return GameObject.Find(name).GetComponent<SimpleGUIElement>(); }

	static void tapNamed(string name) { tap(named(name)); }

	[Fact]
	public void J02_MenuButtonsShowTheirScreensAndConfirmAnswers()
	{
		bootToMenu();
		tap("GuiMainMenuSimple/BtnOptions");
		Assert.True(shown("GuiMenuOptions/BtnApply"));
		Assert.False(shown("GuiMainMenuSimple"));
		tap("GuiMenuOptions/BtnApply");
		Assert.True(shown("GuiMainMenuSimple"));

		tap("GuiMainMenuSimple/BtnQuit");
		Assert.True(shown("GuiConfirm/BtnOK"));
		tap("GuiMainMenuSimple/BtnNewGame");          // the dialog is modal: the menu behind takes no tap
		Assert.True(shown("GuiConfirm/BtnOK") && shown("GuiMainMenuSimple"));
		tap("GuiConfirm/BtnCancel");
		Assert.False(shown("GuiConfirm/BtnOK"));
		Assert.False(Engine.quitRequested);
		tap("GuiMainMenuSimple/BtnQuit");
		tap("GuiConfirm/BtnOK");
		Assert.True(Engine.quitRequested);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J02_GameMenuPausesResumesAndReturnsToTheMainMenu()
	{
		playNewGame();
		tap("GuiGame/BtnMenu");
		Assert.True(shown("GuiMenuTabs") && shown("GuiGameMenu"));
		Assert.False(shown("GuiGame/Stick"));
		Assert.True(GameMgr.instance.isGamePaused());
		int tick = MyGameMgr.gameTick;
		Engine.Frames(60);
		Assert.Equal(tick, MyGameMgr.gameTick);              // game time stands still
		tap("GuiMenuTabs/TabResume");
		Assert.True(shown("GuiGame/Stick"));
		Assert.False(GameMgr.instance.isGamePaused());

		tap("GuiGame/BtnMenu");
		tap("GuiGameMenu/BtnMainMenu");
		tap("GuiConfirm/BtnOK");
		Assert.True(Host.Boot.runUntil(() => Engine.loadedLevelName == "MainMenu" && shown("GuiMainMenu")));
		Assert.Equal(MyGameMgr.GlobalState.MENU, MyGameMgr.globalState);
		Assert.False(GameMgr.instance.isGamePaused());
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J08_ControllerMovesMenuFocusAndPressesButtons()
	{
		bootToMenu();
		InputManager.AttachDevice(pad);
		Engine.Frame();
		Assert.True(InputHandler.hasController);
		SimpleGUIContainer menu = (SimpleGUIContainer)gui("GuiMainMenuSimple");

		// the first push of the stick takes the focus to the first button (New Game); down to Options and Quit,
		// up to Options again; A presses it
		foreach (float y in new[] { -1f, 0f, -1f, 0f, -1f, 0f, 1f, 0f })
		{
			pad.LeftStickY.UpdateWithValue(y);
			Engine.Frame();
		}
		Assert.Same(gui("GuiMainMenuSimple/BtnOptions"), menu.getCurrentNavElement());
		pad.Action1.UpdateWithValue(1f);
		Engine.Frame();
		pad.Action1.UpdateWithValue(0f);
		Assert.True(shown("GuiMenuOptions/BtnApply"));

		// B presses Apply, which returns to the menu
		pad.Action2.UpdateWithValue(1f);
		Engine.Frame();
		Assert.True(shown("GuiMainMenuSimple"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J08_ControllerMapsBackReturnsToThePausedGamesOptions()
	{
		playNewGame();
		InputManager.AttachDevice(pad);
		tap("GuiGame/BtnMenu");
		tap("GuiGameMenu/BtnOptions");
		tap("GuiMenuOptions/BtnControllerMap");
		Assert.True(shown("GuiControllerMappings/BtnBack"));
		pad.Action2.UpdateWithValue(1f);
		Engine.Frame();
		Assert.True(shown("GuiMenuOptions/BtnApply"));
		Assert.True(shown("GuiMenuTabs"));
		Assert.True(GameMgr.instance.isGamePaused());
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J09_TappingAnEnemyAboveTurnsTheCameraUp()
	{
		playNewGame();
		GameObject enemy = null;
		Engine.Build(() => {
			enemy = new GameObject("Drone");
			enemy.AddComponent<BoxCollider>();
			enemy.layer = MyGameMgr.LAYER_ENEMY;
		});
		enemy.transform.position = Camera.main.transform.position + player.transform.forward * 8f + Vector3.up * 3f;
		Engine.Frame();
		tap((Vector2)Camera.main.WorldToScreenPoint(enemy.transform.position));
		Engine.Frames(60);
		Assert.True(Mathf.DeltaAngle(0f, player.getCamControlTransform().localEulerAngles.x) < -5f);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J09_StickMovesThePlayerAndASwipeTurnsIt()
	{
		playNewGame();

		// a finger on the stick's area pushed up, then to the right; lifted, the player stops
		Vector2 p = new Vector2(200f, 150f);
		Vector3 start = player.transform.position;
		drag(1, p, p + new Vector2(0f, 80f), p + new Vector2(0f, 80f));
		Assert.Equal(1f, player.movePower);
		Assert.Equal(Actor.MoveState.MOVE_FORWARD, player.moveStateBase);
		Assert.True(Vector3.Dot(player.transform.position - start, player.transform.forward) > 0.1f);   // it walks ahead
		drag(1, p + new Vector2(80f, 0f), p + new Vector2(80f, 0f));
		Assert.Equal(Actor.MoveState.STRAFE_RIGHT, player.moveStateBase);
		Input.AddTouch(1, p, TouchPhase.Ended, 0);
		Engine.Frames(2);
		Assert.Equal(Actor.MoveState.IDLE, player.moveStateBase);

		// a swipe across the look area turns the player
		Vector3 facing = player.transform.forward;
		Vector2 q = new Vector2(800f, 360f);
		drag(2, q, q + new Vector2(40f, 0f), q + new Vector2(80f, 0f), q + new Vector2(120f, 0f), q + new Vector2(160f, 0f));
		Input.AddTouch(2, q + new Vector2(160f, 0f), TouchPhase.Ended, 0);
		Engine.Frames(10);
		Assert.True(Vector3.Angle(facing, player.transform.forward) > 1f);
		Assert.Empty(Engine.errors);
	}

	static Inventory playerInventory { get { return player.inventory; } }

	static ItemInstance item(string id) { return playerInventory.findItembyId(id); }

	// the tile of the inventory panel that shows the item
	static SimpleObject tileOf(string panel, ItemInstance it)
	{
		foreach (SimpleGUIElement e in ((SimpleGUIContainer)gui(panel)).getChildren())
			if (e.getDataObject() == it) return (SimpleObject)e;
		return null;
	}

	static void tapTile(string panel, ItemInstance it) { tap(tileOf(panel, it)); }

	static string eventText() { return ((SimpleText)gui("GameEventLog/Line")).text; }

	static void openInventory()
	{
		tap("GuiGame/BtnInventory");
		Assert.True(shown("GuiInventory/Items"));
	}

	[Fact]
	public void J11_ActivatingAWorldObjectReachesItsOnActivate()
	{
		playNewGame();
		WorldItem pickup = null;
		Engine.Build(() => {
			pickup = new GameObject("MedKit").AddComponent<WorldItem>();
			pickup.itemId = "MedKit";
			pickup.gameObject.AddComponent<BoxCollider>();
			pickup.gameObject.layer = MyGameMgr.LAYER_ACTIVATABLE;
		});
		pickup.transform.position = player.transform.position + player.transform.forward * 2f + Vector3.up * 1.5f;    // on a shelf ahead
		Engine.Frame();
		int before = playerInventory.getTotalQuantity("MedKit");

		// the activate button casts a ray from the screen centre; the item it meets is picked up
		tap("GuiGame/BtnActivate");
		Engine.Frames(3);

		Assert.Equal(before + 1, playerInventory.getTotalQuantity("MedKit"));
		Assert.True(Host.Boot.runUntil(() => eventText() == "Item: " + ItemDefMgr.getItemDef("MedKit").name, 600));
		Assert.True(shown("GameEventLog/Line"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J12_InventoryOpensFiltersSelectsEquipsAndUnequips()
	{
		playNewGame();
		openInventory();
		Assert.True(GameMgr.instance.isGamePaused());
		ItemInstance pistol = item("LightPistol");
		Assert.NotNull(tileOf("GuiInventory/Items", pistol));
		Assert.NotNull(tileOf("GuiInventory/Items", item("PowerCell")));

		// the filters show while no tile is selected: a tap on the panel off the tiles clears the selection
		SimpleGUIElement items = gui("GuiInventory/Items");
		Assert.False(shown("GuiInventory/Filters"));
		tap(new Vector2(items.r.right - 5f, items.r.bottom + 5f));
		Assert.True(shown("GuiInventory/Filters"));
		tap("GuiInventory/Filters/Weapons");
		Assert.Null(tileOf("GuiInventory/Items", item("PowerCell")));

		tapTile("GuiInventory/Items", pistol);
		Assert.Same(pistol, ((GuiInventoryEquip)gui("GuiInventory/Items").GetComponent<GuiInventoryEquip>()).getCurrentSelection().getDataObject());
		Assert.True(named("BtnEquip").isEnabled);
		tapNamed("BtnEquip");
		Assert.True(playerInventory.isEquipped(pistol));
		Color tint = ((SimpleObject)tileOf("GuiInventory/Items", pistol)).myObject.GetComponent<Renderer>().material.color;
		Assert.NotEqual(Color.white, tint);                 // the equipped item's tile is highlighted
		Assert.True(named("BtnUnequip").isEnabled);

		tapNamed("BtnUnequip");
		Assert.False(playerInventory.isEquipped(pistol));
		Assert.True(named("BtnEquip").isEnabled);
		Assert.Empty(Engine.errors);
	}

	// a touch put down at one point and lifted at another, without moves in between
	static void swipe(Vector2 from, Vector2 to)
	{
		Input.AddTouch(0, from, TouchPhase.Began);
		Engine.Frame();
		Input.AddTouch(0, to, TouchPhase.Ended, 0);
		Engine.Frame();
	}

	[Fact]
	public void J14_QuickUseLinksAndTheWeaponWheel()
	{
		playNewGame();
		openInventory();
		ItemInstance pistol = item("LightPistol");
		tapTile("GuiInventory/Items", pistol);
		tapNamed("BtnLink");
		Assert.True(pistol.weaponWheel);
		Assert.Equal("UNLINK", named("BtnLink").getTextElement().text);
		tap("GuiMenuTabs/TabResume");

		// a swipe to the left on the wheel takes the next wheel weapon
		Vector2 wheel = screenPos(gui("GuiGame/WeaponWheel").transform.position);
		swipe(wheel, wheel - new Vector2(60f, 0f));
		Assert.True(playerInventory.isEquipped(pistol));

		// a picked-up MedKit takes the free quick-use button (the start kit's three weapons hold the others); the
		// panel slides up with a swipe from the bottom edge; the MedKit heals and is used up
		ActionPanel panel = gui("GuiGame/ActionPanel").GetComponent<ActionPanel>();
		Assert.Equal("", panel.actionButtons[3].elemData2 ?? "");
		playerInventory.addItemInstance(ItemDefMgr.getItemDef("MedKit"));
		Assert.Equal(new[] { "LightRifle", "LightPistol", "Knife1", "MedKit" }, Array.ConvertAll(panel.actionButtons, b => b.elemData2));
		player.setCurrentHealth(player.getMaxHealth() / 2);
		int medKits = playerInventory.getTotalQuantity("MedKit");
		swipe(new Vector2(640f, 40f), new Vector2(640f, 140f));
		Engine.Frames(20);
		Assert.Equal(panel.posShown, gui("GuiGame/ActionPanel").relPos);
		tap("GuiGame/ActionPanel/Action3");
		Engine.Frames(5);
		Assert.Equal(medKits - 1, playerInventory.getTotalQuantity("MedKit"));
		Assert.True(player.currentHealth > player.getMaxHealth() / 2);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J41_TalentsAreLearnedWithAPointWhenTheLevelsRequirementsHoldAndAnActiveOneIsUsedFromItsButton()
	{
		playNewGame();
		TalentMgr talents = player.talentMgr;
		tap("GuiGame/BtnMenu");
		tap("GuiMenuTabs/TabTalents");
		tapRow("GuiTalents/List", "Toughness  0/2");
		Assert.Equal("Endurance +2.", ((SimpleText)gui("GuiTalents/Desc")).text);
		tap("GuiTalents/BtnLearn");                     // no point yet
		Assert.False(talents.hasTalent("Toughness"));

		player.addXP(100f);                              // level 2: a point
		tap("GuiTalents/BtnLearn");
		Assert.Equal(0, talents.getTalentInstance("Toughness").rank);
		Assert.Equal(0, talents.talentPointsToSpend);
		Assert.Equal("Endurance +4.", ((SimpleText)gui("GuiTalents/Desc")).text);
		player.addXP(200f);                              // level 4: two points, but rank 2 asks for level 5
		tap("GuiTalents/BtnLearn");
		Assert.Equal(0, talents.getTalentInstance("Toughness").rank);
		player.addXP(100f);
		tap("GuiTalents/BtnLearn");
		Assert.Equal(1, talents.getTalentInstance("Toughness").rank);
		Assert.Equal(2, talents.talentPointsToSpend);

		// an active talent takes the free action button (the start kit's weapons hold the others); its tap uses it
		tapRow("GuiTalents/List", "Shockwave  0/2");
		tap("GuiTalents/BtnLearn");
		ActionPanel panel = gui("GuiGame/ActionPanel").GetComponent<ActionPanel>();
		Assert.Equal("Shockwave", panel.actionButtons[3].elemData2);
		tap("GuiMenuTabs/TabResume");
		swipe(new Vector2(640f, 40f), new Vector2(640f, 140f));
		Engine.Frames(20);
		Assert.Empty(Engine.errors);
		tap("GuiGame/ActionPanel/Action3");             // (what its particles do is not checked here)
		Assert.Contains(player.gameEffectMgr.listGameEffects, e => e.def.id == "Shockwave");
	}

	[Fact]
	public void J15_BlueprintRaisesTheWeaponsTechLevel()
	{
		playNewGame();
		playerInventory.addItemInstance(ItemDefMgr.getItemDef("Blueprint"));
		Engine.Frames(150);      // the start's message has gone
		openInventory();
		ItemInstance rifle = item("LightRifle");
		int level = rifle.currentTechLevel;
		tapTile("GuiInventory/Items", rifle);
		tapNamed("BtnEnchant");
		Assert.Equal(level + 1, rifle.currentTechLevel);
		Assert.Equal(0, playerInventory.getTotalQuantity("Blueprint"));
		Engine.Frame();
		Assert.True(shown("GameEventLog/Line") && eventText() == "Weapon Upgraded");   // in the paused inventory

		// without a blueprint nothing changes (asked on a later visit, once the message before has gone)
		tap("GuiMenuTabs/TabResume");
		Engine.Frames(150);
		openInventory();
		tapTile("GuiInventory/Items", rifle);
		tapNamed("BtnEnchant");
		Assert.Equal(level + 1, rifle.currentTechLevel);
		Engine.Frame();
		Assert.True(shown("GameEventLog/Line") && eventText() == "You need a blueprint.");
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J16_GemsInTheItemsSocketsRaiseItsDamageUntilOneIsRemoved()
	{
		playNewGame();
		playerInventory.addItemInstances(ItemDefMgr.getItemDef("PowerGem"), 2);
		openInventory();
		ItemInstance rifle = item("LightRifle");
		float bonus = rifle.getModifyValue(Attribute.AttributeId.RANGE_DAMAGE_BONUS);
		float damage = MyGameMgr.getDamageRange(player, rifle).y;
		tapTile("GuiInventory/Items", rifle);
		tap("GuiInventory/BtnEnhance");
		Assert.True(shown("GuiEnhance/Gems"));
		Assert.Equal(rifle.def.guiPrefabName, ((SimpleObject)gui("GuiEnhance/Item")).myObject.name.Replace("(Clone)", ""));

		SimpleGUIContainer gems = (SimpleGUIContainer)gui("GuiEnhance/Gems");
		for (int i = 0; i < 2; i++) {
			tap(gems.getChildren()[0]);
			Assert.True(named("BtnSocket").isEnabled);
			tapNamed("BtnSocket");
		}
		Assert.Equal(2, rifle.listEnhancements.Count);
		Assert.Equal("PowerGem", rifle.listEnhancements[0].defSrc.id);
		Assert.Equal(0, playerInventory.getTotalQuantity("PowerGem"));
		float twoGems = rifle.getModifyValue(Attribute.AttributeId.RANGE_DAMAGE_BONUS);
		Assert.True(twoGems > bonus);
		Assert.True(MyGameMgr.getDamageRange(player, rifle).y > damage);

		// a tap on a socket asks to destroy its gem; confirmed, the rifle is down to one
		tap("GuiEnhance/Slots/Slot1");
		tap("GuiConfirm/BtnOK");
		Assert.Single(rifle.listEnhancements);
		Assert.Equal(bonus + (twoGems - bonus) / 2, rifle.getModifyValue(Attribute.AttributeId.RANGE_DAMAGE_BONUS));
		tap("GuiEnhance/BtnDone");
		Assert.True(shown("GuiInventory/Items"));
		Assert.Empty(Engine.errors);
	}

	// the page text as its words (the page splits long lines)
	static string words(string s) { return string.Join(" ", s.Split(new[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries)); }

	[Fact]
	public void J17_ReadingABookShowsItsPages()
	{
		playNewGame();
		playerInventory.addItemInstance(ItemDefMgr.getItemDef("ColonyLog"));
		openInventory();
		tapTile("GuiInventory/Items", item("ColonyLog"));
		tapNamed("BtnRead");
		Assert.True(shown("GuiRead/Page"));
		JournalEntryDef entry = JournalEntryDefMgr.getJournalEntryDef("JournalColonyLog");
		Assert.Equal(words(entry.listPages[0].getText()), words(((SimpleText)gui("GuiRead/Page")).text));
		tap("GuiRead/BtnNext");
		Assert.Equal(words(entry.listPages[1].getText()), words(((SimpleText)gui("GuiRead/Page")).text));
		tap("GuiRead/BtnBack");
		Assert.True(shown("GuiInventory/Items"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J18_LootingAChestMovesItsItemsAndGoldToThePlayer()
	{
		playNewGame();
		LootChest chest = null;
		Engine.Build(() => {
			chest = new GameObject("Supply Chest").AddComponent<LootChest>();
			chest.lootId = "ChestSupplies";
			chest.unlockConditions = new ConditionDef[0];
			chest.gameObject.AddComponent<BoxCollider>();
			chest.gameObject.layer = MyGameMgr.LAYER_ACTIVATABLE;
		});
		chest.transform.position = player.transform.position + player.transform.forward * 2f + Vector3.up * 0.5f;     // on the ground ahead
		Engine.Frames(3);
		int gold = playerInventory.getGold();
		int cells = playerInventory.getTotalQuantity("PowerCell");

		tap(chest.gameObject);
		Assert.True(Host.Boot.runUntil(() => shown("GuiLoot/Items"), 60));
		Assert.True(GameMgr.instance.isGamePaused());
		Inventory chestInventory = chest.GetComponent<Inventory>();
		int chestGold = chestInventory.getGold();
		tap("GuiLoot/Actions/BtnTakeAll");

		Assert.Equal(gold + chestGold, playerInventory.getGold());
		Assert.True(chestInventory.isLootEmpty());
		Assert.Equal(cells + 2, playerInventory.getTotalQuantity("PowerCell"));
		Assert.True(playerInventory.getTotalQuantity("MedKit") > 0);
		Assert.True(shown("GuiGame/Stick"));             // the empty chest closes the loot screen
		Assert.False(GameMgr.instance.isGamePaused());
		Assert.Empty(Engine.errors);
	}

	static Renderer locationOnMap(string id) { return GameObject.Find("SimpleGUI/GuiMap/World/" + id).GetComponent<Renderer>(); }

	// a tap on the location on the shown map: the player stands at its arrival object in its scene, and the screen
	// has faded in
	static void travelTo(string locationId, string scene, string arrival)
	{
		Camera mapCam = GameObject.Find("SimpleGUI/GuiMap/MapCamera").GetComponent<Camera>();
		tap((Vector2)mapCam.WorldToScreenPoint(locationOnMap(locationId).transform.position));
		Assert.True(Host.Boot.runUntil(() => Engine.loadedLevelName == scene && GameObject.Find(arrival) != null
			&& player.transform.position == GameObject.Find(arrival).transform.position && shown("GuiGame/Stick"), 300));
		Assert.False(GameMgr.instance.isGamePaused());
		Engine.Frames(60);
	}

	[Fact]
	public void J39_MapShowsDiscoveredLocationsAndTravelsToOne()
	{
		playNewGame();
		tap("GuiGame/CompassButton");
		Assert.True(shown("GuiMap/Drag"));
		Assert.True(locationOnMap("SouthAven").enabled);      // the new game's start is discovered
		Assert.False(locationOnMap("AlphaSector").enabled);
		travelTo("SouthAven", "IntroMine", "LinkMineCamp");

		// another scene's location, once discovered, and back
		player.achievementMgr.ensureAchievement(AchievementMgr.getAchievementUniqueId(AchievementMgr.AchType.LOCATION, "AlphaSector"));
		tap("GuiGame/CompassButton");
		travelTo("AlphaSector", "alphaSector", "LinkAlphaSector");
		Assert.Equal("alphaSector", player.currentScene);
		tap("GuiGame/CompassButton");
		travelTo("SouthAven", "IntroMine", "LinkMineCamp");
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void LocalMapMarksWhereThePlayerIsInItsRegion()
	{
		playNewGame();
		MapLocalRegion region = null;
		Engine.Build(() =>
		{
			region = new GameObject("MineRegion").AddComponent<MapLocalRegion>();
			BoxCollider box = region.gameObject.AddComponent<BoxCollider>();
			box.size = new Vector3(40f, 20f, 40f);
			box.isTrigger = true;
		});
		// the player stands in it a quarter of the way across the region in x and three quarters in z
		region.transform.position = player.transform.position + new Vector3(10f, 0f, -10f);
		Engine.Frames(30);

		Bounds map = gui("GuiMapLocal/Map").GetComponent<Renderer>().bounds;
		Vector3 marker = gui("GuiMapLocal/Player").transform.position;
		Assert.Equal(map.min.x + 0.25f * map.size.x, marker.x, 3);
		Assert.Equal(map.min.y + 0.75f * map.size.y, marker.y, 3);
		Assert.Empty(Engine.errors);
	}

	// the width on screen of a status bar's quad
	static float barWidth(string path) { return GameObject.Find("SimpleGUI/" + path).GetComponent<MeshFilter>().sharedMesh.bounds.size.x; }

	[Fact]
	public void J48_AmmoTextOfAnEnergyWeaponAtZeroShowsRecharge()
	{
		playNewGame();
		Engine.Frames(60);
		Assert.True(player.hasEnergyWeaponEquipped());
		playerInventory.getEquippedItem(Inventory.EquipSlot.PRIMARY).currentEnergy = 0;
		find<GuiAmmoStatus>("SimpleGUI/GuiGame/Ammo").updateStatus(true);
		Assert.Equal("(Recharge)", ((SimpleText)gui("GuiGame/Ammo")).text);
	}

	[Fact]
	public void J48_HudFollowsHealthEnergyXpAmmoAndMessages()
	{
		playNewGame();
		Engine.Frames(60);
		float fullHealth = barWidth("GuiGame/StatusHealth"), fullMana = barWidth("GuiGame/StatusMana");

		player.attMgr.setAttribute(Attribute.AttributeId.HEALTH_REGEN_BONUS, -100);   // regeneration down to its minimum,
		player.attMgr.setAttribute(Attribute.AttributeId.MANA_REGEN_BONUS, -100);     // so the bars can settle
		player.setCurrentHealth(player.getMaxHealth() / 4);
		player.setCurrentMana(player.getMaxMana() / 2);
		player.addXP(40f);
		Engine.Frames(60);
		int health = 100 * player.currentHealth / player.getMaxHealth(), mana = 100 * player.currentMana / player.getMaxMana();
		Assert.InRange(health, 25, 35);                      // a little regenerates meanwhile
		Assert.Equal(health, gui("GuiGame/StatusHealth").GetComponent<StatusBar>().varPercent);
		Assert.Equal(health * 0.01f * fullHealth, barWidth("GuiGame/StatusHealth"), 2);
		Assert.Equal(mana * 0.01f * fullMana, barWidth("GuiGame/StatusMana"), 2);
		Assert.Equal((int)player.xp, gui("GuiGame/StatusXP").GetComponent<StatusBar>().varPercent);

		Assert.True(player.hasEnergyWeaponEquipped());
		string ammo = player.getCurrentWeaponEnergy() + "% (" + playerInventory.getTotalQuantity("PowerCell") + ")";
		Assert.Equal(ammo, ((SimpleText)gui("GuiGame/Ammo")).text);

		MyGameMgr.getInstance().showMessage("Game Saved");
		Assert.True(Host.Boot.runUntil(() => eventText() == "Game Saved", 600));
		Assert.True(shown("GameEventLog/Line"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J56_ControllerDebugShowsItsValuesAndTheOverlayLeavesPlayerBuilds()
	{
		bootToMenu();
		Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(DebugOverlay)));     // editor only
		InputManager.AttachDevice(pad);
		pad.RightTrigger.UpdateWithValue(0.75f);
		Engine.Frames(2);
		string txt = GameObject.Find("DebugControllerInput").GetComponent<GUIText>().text;
		Assert.Contains("ActiveDevice: Gamepad", txt);
		Assert.Contains("ControllerType: InControl", txt);
		Assert.Contains("RTrigger: 0.75", txt);
		Assert.Empty(Engine.errors);
	}
}
