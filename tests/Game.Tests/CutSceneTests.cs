// Cut-scene jobs (issue 6): NPC dialog, trade, training, quests, scripted cut-scenes, tutorials, arrest and jail,
// mounting, the duel; each runs from a new game on the frame loop through the game's own classes. Taps go in through
// the stand-in's Input and SimpleGUI's hit-testing; where a physics ray or trigger would reach an object, the test
// sends the message the engine would.
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class CutSceneTests : GameTest
{
	// the program's start: logo, start scene, main menu, New Game; the player stands in IntroMine, in play
	static void playNewGame()
	{
		Host.Boot.start();
		Assert.True(Host.Boot.runUntil(() => Engine.loadedLevelName == "MainMenu" && CutScene.currentCutScene != null && !CutScene.cutSceneIsRunning, 900));
		// the menu cut-scene's EvtShowGui: with no saves, the simple menu alone
		Assert.True(shown("SimpleGUI/GuiMainMenuSimple/BtnNewGame"));
		Assert.False(shown("SimpleGUI/GuiMainMenu/BtnContinue"));
		tap(find<SimpleGUIElement>("SimpleGUI/GuiMainMenuSimple/BtnNewGame"));
		Assert.True(Host.Boot.runUntil(() => Engine.loadedLevelName == "IntroMine" && MyGameMgr.globalState == MyGameMgr.GlobalState.PLAY, 1200));
		Engine.Frames(30);
	}

	static T find<T>(string path) where T : Component
	{
		return GameObject.Find(path).GetComponent<T>();
	}

	// scene objects as the engine builds them (plain object format), woken together
	static void build(string objects)
	{
		Engine.Build(() => PrefabText.Build(objects, false));
		Engine.Frames(3);
	}

	// a friendly NPC of the given definition two metres in front of the player
	static GameActorNpc addNpc(string npcId, string stateMgr = "ActorFriendlyStateMgr(basicStateData=; defaultStateId=GUARD)", string extra = "")
	{
		Transform tPlayer = GameActorPlayer.instance.transform;
		Vector3 p = tPlayer.position + tPlayer.forward * 2;
		build(npcId + ": GameActorNpc(npcId=" + npcId + "; prefabGameModel=res:characters/npc/humanNpc" + extra + "), CharacterController, ActorControllerDefault, "
			+ stateMgr + ", Transform(localPosition=" + p.x + " " + p.y + " " + p.z + "; localEulerAngles=0 180 0)");
		return GameActorNpc.listAllNpc.Last();
	}

	static void tap(SimpleGUIElement elem)
	{
		Vector2 pos = SimpleGUI.instance.getCamera().WorldToScreenPoint(elem.transform.position);
		Input.AddTouch(0, pos, TouchPhase.Began);
		Engine.Frame();
		Input.AddTouch(0, pos, TouchPhase.Ended, 1);
		Engine.Frame();
	}

	static bool shown(string guiPath)
	{
		return find<SimpleGUIElement>(guiPath).isEnabled;
	}

	static string cutText()
	{
		return GuiCutSequence.instance.elemCutText.getTextElement().text;
	}

	// the player taps the NPC (SwipeLook's ray would send onActivate) and the dialog runs to its options
	static void talkTo(GameActorNpc npc)
	{
		npc.SendMessage("onActivate");
		Assert.True(Host.Boot.runUntil(() => CutScene.cutSceneIsRunning, 60));
		waitForOptions();
	}

	static void waitForOptions()
	{
		Assert.True(Host.Boot.runUntil(() => shown("SimpleGUI/GuiDialogOptions/Options"), 900));
		Engine.Frames(2);
	}

	// the shown option buttons' labels
	static string[] options()
	{
		return find<SimpleGUIContainer>("SimpleGUI/GuiDialogOptions/Options").getChildren()
			.Where(e => e.isEnabled && e.getDataObject() is DialogOption).Select(e => e.getTextElement().text).ToArray();
	}

	static void chooseOption(string text)
	{
		tap(find<SimpleGUIContainer>("SimpleGUI/GuiDialogOptions/Options").getChildren()
			.First(e => e.isEnabled && e.getTextElement().text == text));
	}

	static GameActorPlayer player { get { return GameActorPlayer.instance; } }

	// a place on the ground plan: the scenes have no floor, so actors fall once placed
	static Vector2 flat(Vector3 v)
	{
		return new Vector2(v.x, v.z);
	}

	[Fact]
	public void J01_MainMenuCutSceneShowsTheMenuThatFitsTheSaves()
	{
		playNewGame();                     // no saves yet: the simple menu alone (asserted there)
		// the new game saved itself; back at the main menu the full menu shows
		MyGameMgr.getInstance().returnToMainMenu();
		Assert.True(Host.Boot.runUntil(() => Engine.loadedLevelName == "MainMenu" && shown("SimpleGUI/GuiMainMenu/BtnContinue"), 300));
		Assert.False(shown("SimpleGUI/GuiMainMenuSimple/BtnNewGame"));
		Assert.False(shown("SimpleGUI/GuiGame/BtnInventory"));
		Assert.Equal(GameObject.Find("CameraPosition").transform.position, Camera.main.transform.position);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J22_DialogShowsSectionsAndOptionsAndRunsTheChosenOptionsActions()
	{
		playNewGame();
		player.questMgr.addQuest("SupplyRun", "Return");
		player.inventory.addItemInstances(ItemDefMgr.getItemDef("ScrapMetal"), 3);
		int gold = player.inventory.getGold();
		int reputation = player.getReputation();
		float xp = player.xp;
		GameActorNpc foreman = addNpc("Foreman");

		foreman.SendMessage("onActivate");
		// the greeting faces the player, then the sections play in the cut sequence, the NPC's line, then the player's
		Assert.True(Host.Boot.runUntil(() => cutText() == "Raiders keep hitting our supply line. I could use a hand.", 120));
		Assert.Equal("Foreman Brandt", GuiCutSequence.instance.elemTitleText.getTextElement().text);
		Assert.Equal(ActorState.StateId.TALK, foreman.getStateMgr().getCurrentStateId());
		Assert.True(Host.Boot.runUntil(() => cutText() == "What do you need?", 300));
		waitForOptions();
		// only the options whose conditions hold: the quest is started, so no "I will help"
		Assert.Equal(new[] { "The raiders are gone and I have your scrap.", "Tell me about the colony." }, options());

		chooseOption("The raiders are gone and I have your scrap.");
		Assert.True(player.questMgr.isComplete("SupplyRun"));
		Assert.Null(player.inventory.findItembyId("ScrapMetal"));
		Assert.Equal(gold + 100, player.inventory.getGold());
		Assert.NotNull(player.inventory.findItembyId("MedKit"));
		Assert.NotNull(player.inventory.findItembyId("Blueprint"));    // its own condition: reputation 300 (350 at start)
		Assert.Equal(reputation + 25, player.getReputation());
		Assert.True(player.xp > xp);
		Assert.True(player.achievementMgr.verifyAchievement("SupplyRunDone"));
		// the linked dialog, then the rewards one after the other, then the root options again
		Assert.True(Host.Boot.runUntil(() => cutText() == "You kept the colony running. Take this with my thanks.", 60));
		Assert.True(Host.Boot.runUntil(() => RewardPanel.instance.isShown(), 300));
		Assert.Equal("100 gold", RewardPanel.instance.txt.text);
		Assert.True(Host.Boot.runUntil(() => RewardPanel.instance.txt.text == "Med Kit", 150));
		waitForOptions();
		Assert.False(RewardPanel.instance.isShown());
		Assert.Equal(new[] { "Do you have any other work?", "Tell me about the colony." }, options());

		tap(GuiDialogOptionPanel.instance.elemBye);
		Assert.True(Host.Boot.runUntil(() => !CutScene.cutSceneIsRunning, 200));
		Assert.True(shown("SimpleGUI/GuiGame/BtnAttack"));
		Engine.Frames(10);
		Assert.NotEqual(ActorState.StateId.TALK, foreman.getStateMgr().getCurrentStateId());
		Assert.True(player.achievementMgr.verifyAchievement("DialogNpc_Foreman"));
		Assert.Empty(Engine.errors);
	}

	// the tile of the trade panel that shows the given item
	static SimpleGUIElement tradeTile(ItemInstance item)
	{
		return find<SimpleGUIContainer>("SimpleGUI/GuiTrade/Items").getChildren().First(e => e.isEnabled && e.getDataObject() == item);
	}

	[Fact]
	public void J20_TradeOpensTheMerchantsGoodsAndMovesItemsAndGoldBothWays()
	{
		playNewGame();
		player.inventory.modifyGold(500 - player.inventory.getGold());
		GameActorNpc trader = addNpc("Trader", extra: "; merchantLootDefId=MerchantGeneral");
		talkTo(trader);
		Assert.True(GuiDialogOptionPanel.instance.elemTrade.isEnabled);
		Assert.False(GuiDialogOptionPanel.instance.elemTrain.isEnabled);

		tap(GuiDialogOptionPanel.instance.elemTrade);
		Assert.True(Host.Boot.runUntil(() => shown("SimpleGUI/GuiTrade/Items"), 60));
		Inventory shop = GuiInventoryTrade.instance.shopInventory;
		Assert.Equal(LootDefMgr.getLootDef("MerchantGeneral").generateLootItemDefs().Distinct().OrderBy(id => id),
			shop.getAllItems().Select(i => i.def.id).Distinct().OrderBy(id => id));

		// buy: select the tile, Buy, OK; the price is the item's value
		ItemInstance medKit = shop.findItembyId("MedKit");
		int price = medKit.getGoldValue(GuiInventory.GOLD_FACTOR_BUY);
		tap(tradeTile(medKit));
		tap(GuiInventoryTrade.instance.btnBuy);
		tap(GuiConfirmDialog.instance.btnOK);
		Assert.Equal(500 - price, player.inventory.getGold());
		Assert.NotNull(player.inventory.findItembyId("MedKit"));
		Assert.Null(shop.findItembyId("MedKit"));

		// sell: the player's goods, at a tenth of their value
		tap(find<SimpleGUIElement>("SimpleGUI/GuiTrade/BtnModeSell"));
		ItemInstance pistol = player.inventory.findItembyId("LightPistol");
		int offer = pistol.getGoldValue(GuiInventory.GOLD_FACTOR_SELL);
		Assert.True(offer > 0 && offer < pistol.getGoldValue(GuiInventory.GOLD_FACTOR_BUY));
		tap(tradeTile(pistol));
		tap(GuiInventoryTrade.instance.btnSell);
		tap(GuiConfirmDialog.instance.btnOK);
		Assert.Equal(500 - price + offer, player.inventory.getGold());
		Assert.Null(player.inventory.findItembyId("LightPistol"));

		tap(find<SimpleGUIElement>("SimpleGUI/GuiTrade/BtnDone"));
		Assert.True(Host.Boot.runUntil(() => !CutScene.cutSceneIsRunning, 200));
		Assert.False(shown("SimpleGUI/GuiTrade/Items"));
		Assert.True(shown("SimpleGUI/GuiGame/BtnAttack"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J21_TrainerRaisesTheSkillsItTeachesWithinItsRange()
	{
		playNewGame();
		player.level = 20;    // the skill cap follows the level
		player.attMgr.setAttribute(Attribute.AttributeId.MELEE, 29);
		player.attMgr.setAttribute(Attribute.AttributeId.PISTOL, 30);
		player.attMgr.setAttribute(Attribute.AttributeId.AUTO_RIFLE, 5);
		player.attMgr.setAttribute(Attribute.AttributeId.STEALTH, 3);
		GameActorNpc instructor = addNpc("Instructor");
		talkTo(instructor);
		Assert.True(GuiDialogOptionPanel.instance.elemTrain.isEnabled);
		Assert.False(GuiDialogOptionPanel.instance.elemTrade.isEnabled);

		tap(GuiDialogOptionPanel.instance.elemTrain);
		Assert.True(Host.Boot.runUntil(() => !CutScene.cutSceneIsRunning, 200));
		// MELEE 0-30 rises; PISTOL is at the trainer's top; AUTO_RIFLE (10-40) is below his range; STEALTH he doesn't teach
		Assert.Equal(30, player.attMgr.getAttribute(Attribute.AttributeId.MELEE).getBaseValue());
		Assert.Equal(30, player.attMgr.getAttribute(Attribute.AttributeId.PISTOL).getBaseValue());
		Assert.Equal(5, player.attMgr.getAttribute(Attribute.AttributeId.AUTO_RIFLE).getBaseValue());
		Assert.Equal(3, player.attMgr.getAttribute(Attribute.AttributeId.STEALTH).getBaseValue());
		Assert.True(shown("SimpleGUI/GuiGame/BtnAttack"));
		Assert.Empty(Engine.errors);
	}

	// the player walks into the object's trigger (the engine's OnTriggerEnter)
	static void enterTrigger(string objName)
	{
		GameObject.Find(objName).SendMessage("OnTriggerEnter", player.GetComponent<CharacterController>());
	}

	[Fact]
	public void J23_QuestStartsAndAdvancesByDialogKillsItemsAndCutSceneAndCompletesWithItsReward()
	{
		playNewGame();
		GameActorNpc foreman = addNpc("Foreman");
		talkTo(foreman);
		chooseOption("I will help with the supply line.");
		Assert.True(player.questMgr.isStepActiveCurrent("SupplyRun", "ClearRaiders"));
		Assert.True(player.achievementMgr.verifyAchievement("MetForeman"));
		Assert.True(Host.Boot.runUntil(() => cutText() == "Drive off two raiders, then bring me three pieces of scrap metal.", 60));
		waitForOptions();
		tap(GuiDialogOptionPanel.instance.elemBye);
		Assert.True(Host.Boot.runUntil(() => !CutScene.cutSceneIsRunning, 200));

		// two raiders killed by the player: the next game tick advances the step; then three scrap metal
		for (int i = 0; i < 2; i++) {
			GameActorNpc raider = addNpc("Raider", "ActorMeleeEnemyStateMgr(basicStateData=; meleeStateInfo.lungeWeight=1)");
			raider.applyHealthChange(-10000, player);
		}
		Assert.True(Host.Boot.runUntil(() => player.questMgr.isStepActiveCurrent("SupplyRun", "Gather"), 120));
		player.inventory.addItemInstances(ItemDefMgr.getItemDef("ScrapMetal"), 3);
		Assert.True(Host.Boot.runUntil(() => player.questMgr.isStepActiveCurrent("SupplyRun", "Return"), 120));
		Assert.Equal(new[] { "Accepted", "ClearRaiders", "Gather", "Return" }, player.questMgr.getQuestInstance("SupplyRun").getListActiveQuestSteps());

		// a scripted cut-scene (EventQuest) starts the scout run at its report step
		build("ScoutOrders: CutSceneSimple(cutSceneID=ScoutOrders; startCondDef=), BoxCollider\nScoutOrders/1: EventQuest(questId=ScoutRun; stepName=Report)");
		enterTrigger("ScoutOrders");
		Assert.True(Host.Boot.runUntil(() => !CutScene.cutSceneIsRunning, 60));
		Assert.True(player.questMgr.isStepActiveCurrent("ScoutRun", "Report"));

		// reporting completes it; the pay (20 per level) shows after the foreman's answer
		int gold = player.inventory.getGold();
		talkTo(foreman);
		chooseOption("I scouted the Delta Sector.");
		Assert.True(player.questMgr.isComplete("ScoutRun"));
		Assert.Equal(gold + 20 * player.level, player.inventory.getGold());
		Assert.True(Host.Boot.runUntil(() => RewardPanel.instance.isShown(), 400));
		Assert.Equal((20 * player.level) + " gold", RewardPanel.instance.txt.text);
		Assert.False(player.questMgr.isComplete("SupplyRun"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J24_CutSceneRunsItsEventsInOrderOnceAndRecordsItsCompletion()
	{
		playNewGame();
		GameActorNpc foreman = addNpc("Foreman");
		foreman.transform.position += player.transform.forward * 6;        // eight metres off
		Vector3 p = player.transform.position;
		int cells = player.inventory.getTotalQuantity("PowerCell");
		build("Spot: Transform(localPosition=" + (p.x + 5) + " " + p.y + " " + p.z + "; localEulerAngles=0 45 0)\nCrate: BoxCollider\n"
			+ "Briefing: CutSceneSimple(cutSceneID=Briefing; startCondDef=), BoxCollider\n"
			+ "Briefing/00: EventNpcMoveToPlayer(npcName=Foreman Brandt; range=2; waitTilComplete=true)\n"
			+ "Briefing/01: EventNpcDialogSimple(txt=Listen up.; npcName=Foreman Brandt; forceDuration=1)\n"
			+ "Briefing/02: EventSetActorFacing(actorObjName=Player; angleY=90)\n"
			+ "Briefing/03: EventSetActorPositionAndFacing(actorObjName=Foreman Brandt; tPos=@Spot; updateSeekPosition=true)\n"
			+ "Briefing/04: EventSetActorHealthAndEnergy(actorObjName=Player; setHealth=true; percentHealth=50; setEnergy=true; percentEnergy=25)\n"
			+ "Briefing/05: EventPlayAnimation(animName=wave; actorNameToAnimate=Foreman Brandt; useActorModelIfFound=true; waitTilFinished=true; animLayer=1; animSpeed=2)\n"
			+ "Briefing/06: EventPlayAudioClip(clip=res:sounds/take)\n"
			+ "Briefing/07: EventRemoveItem(itemId=PowerCell; quantity=2; showMessage=true)\n"
			+ "Briefing/08: EventNpcState(npcName=Foreman Brandt; stateId=WAIT; processImmediately=true)\n"
			+ "Briefing/09: EventSetTransformPosition(tTarget=@Crate; tPos=@Spot)\n"
			+ "Briefing/10: EventShowInfo(title=Briefing; msg=Head for the mine.; showHilight=true; relPosHilight=0.5 0.5)\n"
			+ "Briefing/11: EventRemoveActor(actorObjName=Foreman Brandt)\n"
			+ "Briefing/12: EventPlayerMove(autoMoveState=true; moveSpeedScale=0.5)\n"
			+ "Briefing/13: EventShowGui(tagsToShow=GuiGame; showOnly=true)");

		enterTrigger("Briefing");
		Assert.True(CutScene.cutSceneIsRunning);
		// the foreman walks up to the player first, then speaks
		Assert.Equal(ActorState.StateId.APPROACH, foreman.getStateMgr().getCurrentStateId());
		Assert.True(Host.Boot.runUntil(() => cutText() == "Listen up.", 400));
		Assert.True((flat(foreman.transform.position) - flat(player.transform.position)).magnitude < 3f);
		Assert.Equal("Foreman Brandt", GuiCutSequence.instance.elemTitleText.getTextElement().text);
		Assert.NotEqual(90f, player.transform.eulerAngles.y, 1);           // the next event waits for the line to end

		// the events up to the info panel have run, the ones after it wait for its OK
		Assert.True(Host.Boot.runUntil(() => InfoPanel.instance.isShown(), 120));
		Assert.Equal(90f, player.transform.eulerAngles.y, 1);
		Assert.Equal(flat(GameObject.Find("Spot").transform.position), flat(foreman.transform.position));
		Assert.Equal(45f, foreman.transform.eulerAngles.y, 1);
		Assert.Equal(player.getMaxHealth() / 2, player.currentHealth);
		Assert.Equal(player.getMaxMana() / 4, player.currentMana);
		AnimationState wave = foreman.prileLixModel().getModelAnimation()["wave"];
		Assert.True(wave.speed == 2f && wave.layer == 1 && !wave.enabled);     // played on the NPC's model, to its end
		Assert.True(GameObject.Find("Briefing/06").GetComponent<AudioSource>().isPlaying);
		Assert.Equal(cells - 2, player.inventory.getTotalQuantity("PowerCell"));
		Assert.Equal(ActorState.StateId.WAIT, foreman.getStateMgr().getCurrentStateId());
		Assert.Equal(GameObject.Find("Spot").transform.position, GameObject.Find("Crate").transform.position);
		Assert.NotNull(GameObject.Find("Foreman Brandt"));
		Assert.False(player.autoMove);

		tap(InfoPanel.instance.elemBtnOK);
		Assert.True(Host.Boot.runUntil(() => !CutScene.cutSceneIsRunning, 60));
		Assert.Null(GameObject.Find("Foreman Brandt"));
		Assert.True(player.autoMove);
		Assert.True(shown("SimpleGUI/GuiGame/BtnAttack"));
		Assert.True(player.achievementMgr.verifyAchievement("CutScene_Briefing"));

		// done once: walking in again starts nothing
		enterTrigger("Briefing");
		Assert.False(CutScene.cutSceneIsRunning);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J25_IntroGuiThenTheTutorialShowsItsStepsOneAtATime()
	{
		playNewGame();
		build("IntroGui: CutSceneSimple(cutSceneID=IntroGui; startCondDef=; showGameGuiWhenDone=false; hideAllGuiElementsWhenDone=false), BoxCollider\n"
			+ "IntroGui/1: EventShowGuiIntro\n"
			+ "Tutorial: TutorialIntro(tutorialId=Intro), BoxCollider");
		enterTrigger("IntroGui");
		Assert.True(Host.Boot.runUntil(() => !CutScene.cutSceneIsRunning, 30));
		// the intro's HUD: the game GUI without the controls the tutorial introduces
		Assert.True(shown("SimpleGUI/GuiGame/BtnAttack"));
		SimpleGUIElement[] controls = { player.getVirtualStick(), player.getSwipeLook(), player.specialButton, player.jumpButton,
			player.camModeButton };
		Assert.All(controls, c => Assert.False(c.isEnabled));

		enterTrigger("Tutorial");
		string[] steps = { "Movement", "SwipeToLook", "Special", "Jumping", "ViewStyle" };
		for (int i = 0; i < steps.Length; i++) {
			// each step shows its control and explains it in the info panel, highlighted, until OK
			Assert.True(Host.Boot.runUntil(() => InfoPanel.instance.isShown(), 150));
			Assert.Equal("Tutorial", InfoPanel.instance.elemTitle.getTextElement().text);
			Assert.True(controls[i].isEnabled);
			Assert.All(controls.Skip(i + 1), c => Assert.False(c.isEnabled));
			Assert.False(player.achievementMgr.verifyAchievement("__Tutorial" + steps[i]));
			tap(InfoPanel.instance.elemBtnOK);
			Assert.True(Host.Boot.runUntil(() => player.achievementMgr.verifyAchievement("__Tutorial" + steps[i]), 10));
		}
		Assert.Contains("Camera Mode", InfoPanel.instance.txt.text);
		Engine.Frames(90);
		Assert.False(InfoPanel.instance.isShown());
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J35_GuardArrestsACriminalAndSendsHimToJail()
	{
		playNewGame();
		Vector3 p = player.transform.position;
		build("Jail: Jail(cellLock=@Jail/CellDoor)\nJail/CellDoor: KeyLock(lockLevel=Hard)\n"
			+ "_LocJail: BoxCollider, Transform(localPosition=" + (p.x + 30) + " " + p.y + " " + p.z + "; localEulerAngles=0 180 0)");
		KeyLock cellDoor = Jail.instance.cellLock;
		cellDoor.unlock();                     // the cell stands open
		player.setReputation(200);             // a criminal
		GameActorNpc guard = addNpc("ColonyGuard", "ActorCityGuardStateMgr(basicStateData=; defaultStateId=GUARD)");

		// the guard sees him within reach and arrests him: its arrest dialog, then the cell
		Assert.True(Host.Boot.runUntil(() => CutScene.cutSceneIsRunning, 60));
		Assert.Same(CutSceneArrest.instance, CutScene.currentCutScene);
		Assert.True(Host.Boot.runUntil(() => cutText() == "You are under arrest. Come with me.", 120));
		Assert.True(Host.Boot.runUntil(() => !CutScene.cutSceneIsRunning, 600));
		Assert.True(cellDoor.isLocked());
		Assert.Equal(KeyLock.LockLevel.Hard, cellDoor.lockLevel);
		Assert.Equal(flat(GameObject.Find("_LocJail").transform.position), flat(player.transform.position));
		Assert.Equal(180f, player.transform.eulerAngles.y, 1);
		Assert.True(shown("SimpleGUI/GuiGame/BtnAttack"));
		Engine.Frames(10);
		Assert.Equal(ActorState.StateId.GUARD, guard.getStateMgr().getCurrentStateId());
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J32_RideBeaconMountsThePlayerBehindAFade()
	{
		playNewGame();
		player.inventory.addItemInstance(ItemDefMgr.getItemDef("RideBeacon"));
		// its quick-use link (BtnActorAction sends the player the button's Link action)
		player.onAction("Link", "RideBeacon", 0, 0f);
		Assert.True(CutScene.cutSceneIsRunning);
		Assert.False(player.isRiding);          // the mount waits for the screen to go dark
		Assert.True(Host.Boot.runUntil(() => !CutScene.cutSceneIsRunning, 200));

		Assert.True(player.isRiding);
		GameModelRidable horse = player.prileLixEffectRidable().getRidableModel();
		Assert.Equal(horse.rideSpeed, player.baseSpeed);
		Assert.True(player.prileLixModel().transform.IsChildOf(horse.transform));
		Assert.Equal(CameraMgr.Mode.Ride, CameraMgr.instance.cameraModeId);
		Assert.True(shown("SimpleGUI/GuiGame/BtnInventory"));
		Assert.NotNull(player.inventory.findItembyId("RideBeacon"));    // charges -1: not used up
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J53_DuelStoresThePlayersItemsGivesTheDaggerAndStartsTheFight()
	{
		playNewGame();
		Vector3 p = player.transform.position;
		string[] kit = player.inventory.getAllItems().Select(i => i.def.id).Distinct().OrderBy(id => id).ToArray();
		GameActorNpc prince = addNpc("PrinceSolerinn", "ActorMeleeEnemyStateMgr(basicStateData=; defaultStateId=GUARD; aggroRange=0; meleeStateInfo.lungeWeight=1)");
		build("Chest: LootChest(lootId=Empty; unlockConditions=)\nGate: Gate\nViewPrinceGate\n"
			+ "DuelSpot: Transform(localPosition=" + (p.x + 3) + " " + p.y + " " + p.z + "; localEulerAngles=0 270 0)\n"
			+ "Duel: CutSceneDuel(cutSceneID=Duel; startCondDef=; chestStoreItems=@Chest; gate=@Gate; tPlayerDuel=@DuelSpot), BoxCollider");
		Gate gate = find<Gate>("Gate");

		enterTrigger("Duel");
		// the gate opens, the prince speaks, then the player is placed and disarmed
		Assert.True(Host.Boot.runUntil(() => cutText() == "You came to settle this. Draw your blade.", 300));
		Assert.True(gate.isOpen);
		Assert.Equal("Prince Solerinn", GuiCutSequence.instance.elemTitleText.getTextElement().text);
		Assert.True(Host.Boot.runUntil(() => !CutScene.cutSceneIsRunning, 900));

		Assert.Equal(kit, find<Inventory>("Chest").getAllItems().Select(i => i.def.id).Distinct().OrderBy(id => id));
		Assert.Equal(new[] { "ElvenDagger" }, player.inventory.getAllItems().Select(i => i.def.id));
		Assert.Equal("ElvenDagger", player.inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY).def.id);
		Assert.Equal(flat(GameObject.Find("DuelSpot").transform.position), flat(player.transform.position));
		Assert.False(gate.isOpen);
		Assert.Same(player, prince.getStateMgr().targetEnemy);
		Assert.True(player.achievementMgr.verifyAchievement("CutScene_Duel"));
		Assert.Empty(Engine.errors);
	}

	// ---- the rules the jobs rest on ----

	[Fact]
	public void DialogPaymentShortOfGoldStopsTheOptionsFollowingActions()
	{
		playNewGame();
		build("Jail: Jail(cellLock=@Jail/CellDoor)\nJail/CellDoor: KeyLock(lockLevel=Hard)");
		player.setReputation(100);
		player.inventory.modifyGold(50 - player.inventory.getGold());
		GameActorNpc jailer = addNpc("Jailer");
		talkTo(jailer);
		chooseOption("Pay the fine (100 credits). (Pay 100 gold)");
		Assert.Equal(50, player.inventory.getGold());
		Assert.Equal(100, player.getReputation());
		Assert.True(Jail.instance.cellLock.isLocked());
		// back to the jailer's dialog; Bye ends it
		Assert.True(Host.Boot.runUntil(() => !shown("SimpleGUI/GuiDialogOptions/Options"), 60));
		waitForOptions();
		tap(GuiDialogOptionPanel.instance.elemBye);
		Assert.True(Host.Boot.runUntil(() => !CutScene.cutSceneIsRunning, 300));

		// with the fine in hand: paid, reputation restored, the cell opened
		player.inventory.modifyGold(100);
		talkTo(jailer);
		chooseOption("Pay the fine (100 credits). (Pay 100 gold)");
		Assert.Equal(50, player.inventory.getGold());
		Assert.Equal(300, player.getReputation());
		Assert.False(Jail.instance.cellLock.isLocked());
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TradeRefusesAPurchaseShortOfCreditsAndAQuestItemFetchesNothing()
	{
		playNewGame();
		player.inventory.modifyGold(-player.inventory.getGold());
		player.inventory.addItemInstance(ItemDefMgr.getItemDef("ScrapMetal"));
		GameActorNpc trader = addNpc("Trader", extra: "; merchantLootDefId=MerchantGeneral");
		talkTo(trader);
		tap(GuiDialogOptionPanel.instance.elemTrade);
		Assert.True(Host.Boot.runUntil(() => shown("SimpleGUI/GuiTrade/Items"), 60));
		Inventory shop = GuiInventoryTrade.instance.shopInventory;

		ItemInstance gemSword = shop.findItembyId("GemSword");
		tap(tradeTile(gemSword));
		tap(GuiInventoryTrade.instance.btnBuy);
		tap(GuiConfirmDialog.instance.btnOK);
		Assert.Same(gemSword, shop.findItembyId("GemSword"));
		Assert.Null(player.inventory.findItembyId("GemSword"));
		Assert.Equal(0, player.inventory.getGold());

		// a quest item is worth nothing to the merchant: no Sell button
		tap(find<SimpleGUIElement>("SimpleGUI/GuiTrade/BtnModeSell"));
		tap(tradeTile(player.inventory.findItembyId("ScrapMetal")));
		Assert.True(GuiInventoryTrade.instance.txtBasicItemInfo.isEnabled);
		Assert.False(GuiInventoryTrade.instance.btnSell.isEnabled);
		tap(tradeTile(player.inventory.findItembyId("LightPistol")));
		Assert.True(GuiInventoryTrade.instance.btnSell.isEnabled);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void SkippingACutSceneSkipsItsRemainingEventsAndStillRecordsIt()
	{
		playNewGame();
		int cells = player.inventory.getTotalQuantity("PowerCell");
		build("Intro: CutSceneSimple(cutSceneID=Intro; startCondDef=; allowSkip=true), BoxCollider\n"
			+ "Intro/1: EventShowInfo(title=Welcome; msg=Read this first.)\n"
			+ "Intro/2: EventRemoveItem(itemId=PowerCell; quantity=5)");
		enterTrigger("Intro");
		Assert.True(Host.Boot.runUntil(() => InfoPanel.instance.isShown(), 30));
		tap(find<SimpleGUIElement>("SimpleGUI/GuiCutSequence/BtnSkip"));
		Assert.True(Host.Boot.runUntil(() => !CutScene.cutSceneIsRunning, 60));
		Assert.False(InfoPanel.instance.isShown());
		Assert.Equal(cells, player.inventory.getTotalQuantity("PowerCell"));
		Assert.True(player.achievementMgr.verifyAchievement("CutScene_Intro"));
		Assert.False(shown("SimpleGUI/GuiCutSequence/BtnSkip"));
		Assert.Empty(Engine.errors);
	}
}
