// Cut-scene jobs, part 2: scripted cut-scenes, tutorials, crime and arrest, the duel (mounting is checked in
// ModelTests' J32), and the rules the jobs rest on (helpers in CutSceneTests.cs).
using System.Linq;
using UnityEngine;
using Xunit;

public partial class CutSceneTests
{
	/// <summary>
	/// Builds a fourteen-event scene on a trigger and follows it in stages. Event 01's line holds
	/// back event 02, the info panel holds back events 11 to 13 until OK, and the finished scene is
	/// recorded and does not start a second time.
	/// </summary>
	[Fact]
	public void J24_CutSceneRunsItsEventsInOrderOnceAndRecordsItsCompletion()
	{
		playNewGame();
		GameActorNpc foreman = addNpc("Foreman");
		foreman.transform.position += player.transform.forward * 6;        // eight metres off
		Vector3 p = player.transform.position;
		// Counted before the scene runs so the check after the info panel can show that exactly
		// two power cells went.
		int cells = player.inventory.getTotalQuantity("PowerCell");
		// Spot sits five metres along x from the player at 45 degrees yaw. Event 03 puts the
		// foreman there, facing as Spot does, and event 09 moves Crate onto it, so both are
		// checked against Spot's position.
		build("Spot: Transform(localPosition=" + (p.x + 5) + " " + p.y + " " + p.z + "; localEulerAngles=0 45 0)\nCrate: BoxCollider\n"
			+ "Briefing: CutSceneSimple(cutSceneID=Briefing; startCondDef=), BoxCollider(isTrigger=true)\n"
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

		// Right after entering, with no frames run here, the scene is running and event 00 has
		// already put the foreman into APPROACH.
		enterTrigger("Briefing");
		Assert.True(CutScene.cutSceneIsRunning);
		// the foreman walks up to the player first, then speaks
		Assert.Equal(ActorState.StateId.APPROACH, foreman.getStateMgr().getCurrentStateId());
		// Runs up to 400 frames until event 01's line shows. By then the foreman, who started
		// eight metres away, has reached range 2 of the player, checked below with a 3-metre
		// margin on the flat distance.
		Assert.True(Host.Boot.runUntil(() => cutText() == "Listen up.", 400));
		Assert.True((flat(foreman.transform.position) - flat(player.transform.position)).magnitude < 3f);
		Assert.Equal("Foreman Brandt", GuiCutSequence.instance.elemTitleText.getTextElement().text);
		Assert.NotEqual(90f, player.transform.eulerAngles.y, 1);           // the next event waits for the line to end

		// the events up to the info panel have run, the ones after it wait for its OK
		Assert.True(Host.Boot.runUntil(() => InfoPanel.instance.isShown(), 120));
		// When the panel shows, events 02 to 09 have all taken effect: facing, placement at Spot,
		// health at half and energy at a quarter of their maximums, the animation, audio, item
		// removal, NPC state and crate move.
		Assert.Equal(90f, player.transform.eulerAngles.y, 1);
		Assert.Equal(flat(GameObject.Find("Spot").transform.position), flat(foreman.transform.position));
		Assert.Equal(45f, foreman.transform.eulerAngles.y, 1);
		Assert.Equal(player.getMaxHealth() / 2, player.currentHealth);
		Assert.Equal(player.getMaxMana() / 4, player.currentMana);
		AnimationState wave = foreman.getModel().getModelAnimation()["wave"];
		Assert.True(wave.speed == 2f && wave.layer == 1 && !wave.enabled);     // played on the NPC's model, to its end
		// The audio event plays from an AudioSource on its own object, which is still playing when
		// the panel appears.
		Assert.True(GameObject.Find("Briefing/06").GetComponent<AudioSource>().isPlaying);
		Assert.Equal(cells - 2, player.inventory.getTotalQuantity("PowerCell"));
		Assert.Equal(ActorState.StateId.WAIT, foreman.getStateMgr().getCurrentStateId());
		Assert.Equal(GameObject.Find("Spot").transform.position, GameObject.Find("Crate").transform.position);
		// Events 11 to 13 have not run yet: the foreman still exists and the player is not
		// auto-moving.
		Assert.NotNull(GameObject.Find("Foreman Brandt"));
		Assert.False(player.autoMove);

		// The OK tap releases event 10's wait. Events 11 to 13 then remove the foreman, switch on
		// auto-move and show the game GUI before the scene ends.
		tap(InfoPanel.instance.elemBtnOK);
		Assert.True(Host.Boot.runUntil(() => !CutScene.cutSceneIsRunning, 60));
		Assert.Null(GameObject.Find("Foreman Brandt"));
		Assert.True(player.autoMove);
		Assert.True(shown("GuiGame/BtnAttack"));
		// Completion is recorded as the achievement "CutScene_" followed by the cutSceneID.
		Assert.True(player.achievementMgr.verifyAchievement("CutScene_Briefing"));

		// done once: walking in again starts nothing
		enterTrigger("Briefing");
		Assert.False(CutScene.cutSceneIsRunning);
		// Every test in this file ends by checking that nothing was logged to Engine.errors during
		// its run.
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// An intro scene whose one event sets up a reduced HUD, then a tutorial that enables five
	/// controls one at a time. Each step waits for OK and is recorded as a "__Tutorial"
	/// achievement.
	/// </summary>
	[Fact]
	public void J25_IntroGuiThenTheTutorialShowsItsStepsOneAtATime()
	{
		playNewGame();
		// Without this, a step's achievement could already be set, and the check before each OK
		// would fail.
		player.achievementMgr.clear();      // a player who hasn't yet done the intro's tutorial steps
		// Both GUI flags are false here, so the checks after the scene ends see the HUD that
		// EventShowGuiIntro left.
		build("IntroGui: CutSceneSimple(cutSceneID=IntroGui; startCondDef=; showGameGuiWhenDone=false; hideAllGuiElementsWhenDone=false), BoxCollider(isTrigger=true)\n"
			+ "IntroGui/1: EventShowGuiIntro\n"
			+ "Tutorial: TutorialIntro(tutorialId=Intro), BoxCollider(isTrigger=true)");
		enterTrigger("IntroGui");
		Assert.True(Host.Boot.runUntil(() => !CutScene.cutSceneIsRunning, 30));
		// the intro's HUD: the game GUI without the controls the tutorial introduces
		Assert.True(shown("GuiGame/BtnAttack"));
		// Ordered to match the steps array below, so control i belongs to step i.
		SimpleGUIElement[] controls = { player.getVirtualStick(), player.getSwipeLook(), player.specialButton, player.jumpButton,
			player.camModeButton };
		Assert.All(controls, c => Assert.False(c.isEnabled));

		enterTrigger("Tutorial");
		string[] steps = { "Movement", "SwipeToLook", "Special", "Jumping", "ViewStyle" };
		// For example, at i = 2 ("Special") specialButton is enabled while jumpButton and
		// camModeButton stay off. "__TutorialSpecial" is set only within 10 frames after OK.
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
		// Right after the last OK the panel's text still holds the last step's wording; 90 frames
		// later the panel is no longer shown.
		Assert.Contains("Camera Mode", InfoPanel.instance.txt.text);
		Engine.Frames(90);
		Assert.False(InfoPanel.instance.isShown());
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J35_GuardWalksUpToACriminalArrestsHimAndSendsHimToJail()
	{
		playNewGame();
		Vector3 p = player.transform.position;
		// _LocJail lies thirty metres along x, turned to 180 degrees; the player's final position
		// and facing are checked against it.
		build("Jail: Jail(cellLock=@Jail/CellDoor)\nJail/CellDoor: KeyLock(lockLevel=Hard)\n"
			+ "_LocJail: BoxCollider, Transform(localPosition=" + (p.x + 30) + " " + p.y + " " + p.z + "; localEulerAngles=0 180 0)");
		KeyLock cellDoor = Jail.instance.cellLock;
		// Opened first, so the locked check at the end shows the arrest itself locked it, at the
		// same Hard level.
		cellDoor.unlock();                     // the cell stands open
		GameActorNpc guard = npc("ColonyGuard", player.transform.forward * 12);
		Engine.Frames(30);
		Assert.Equal(ActorState.StateId.GUARD, guard.getStateMgr().getCurrentStateId());

		// a crime (350 -> 250) makes him a criminal: the guard walks up to him and arrests him, its arrest dialog,
		// then the cell
		player.modifyReputation(-100);
		Assert.True(player.isCriminal());
		// Frame budgets: up to 60 for the guard to set out in JOURNEY, then up to 900 for the
		// arrest scene to start, by which time the guard stands within 4.5 metres.
		Assert.True(Host.Boot.runUntil(() => guard.getStateMgr().getCurrentStateId() == ActorState.StateId.JOURNEY, 60));
		Assert.True(Host.Boot.runUntil(() => CutScene.cutSceneIsRunning, 900));
		Assert.Same(CutSceneArrest.instance, CutScene.currentCutScene);
		Assert.True(player.isInRangePosition(guard.myTransform.position, 4.5f));
		Assert.True(Host.Boot.runUntil(() => cutText() == "You are under arrest. Come with me.", 120));
		Assert.True(Host.Boot.runUntil(() => !CutScene.cutSceneIsRunning, 600));
		// Once the scene ends the player is in the cell: locked door, _LocJail's flat position and
		// facing, and the game GUI back.
		Assert.True(cellDoor.isLocked());
		Assert.Equal(KeyLock.LockLevel.Hard, cellDoor.lockLevel);
		Assert.Equal(flat(GameObject.Find("_LocJail").transform.position), flat(player.transform.position));
		Assert.Equal(180f, player.transform.eulerAngles.y, 1);
		Assert.True(shown("GuiGame/BtnAttack"));
		Engine.Frames(10);
		// Ten frames after the scene the guard is back in GUARD.
		Assert.Equal(ActorState.StateId.GUARD, guard.getStateMgr().getCurrentStateId());
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// The duel opens the gate and plays the prince's line. It then moves the player's items into
	/// the chest, gives and equips the dagger, places the player, closes the gate and sets the
	/// prince on the player.
	/// </summary>
	[Fact]
	public void J53_DuelStoresThePlayersItemsGivesTheDaggerAndStartsTheFight()
	{
		playNewGame();
		Vector3 p = player.transform.position;
		// Distinct sorted ids, so the comparison with the chest ignores quantities and order.
		string[] kit = player.inventory.getAllItems().Select(i => i.def.id).Distinct().OrderBy(id => id).ToArray();
		// The prince starts in GUARD with aggroRange 0; the end of the test checks that he has the
		// player as targetEnemy.
		GameActorNpc prince = addNpc("PrinceSolerinn", "ActorMeleeEnemyStateMgr(basicStateData=; defaultStateId=GUARD; aggroRange=0; meleeStateInfo.lungeWeight=1)");
		build("Chest: LootChest(lootId=Empty; unlockConditions=)\nGate: Gate\nViewPrinceGate\n"
			+ "DuelSpot: Transform(localPosition=" + (p.x + 3) + " " + p.y + " " + p.z + "; localEulerAngles=0 270 0)\n"
			+ "Duel: CutSceneDuel(cutSceneID=Duel; startCondDef=; chestStoreItems=@Chest; gate=@Gate; tPlayerDuel=@DuelSpot), BoxCollider(isTrigger=true)");
		Gate gate = find<Gate>("Gate");

		enterTrigger("Duel");
		// the gate opens, the prince speaks, then the player is placed and disarmed
		Assert.True(Host.Boot.runUntil(() => cutText() == "You came to settle this. Draw your blade.", 300));
		Assert.True(gate.isOpen);
		Assert.Equal("Prince Solerinn", GuiCutSequence.instance.elemTitleText.getTextElement().text);
		Assert.True(Host.Boot.runUntil(() => !CutScene.cutSceneIsRunning, 900));

		// With lootId=Empty the chest holds exactly the player's starting ids. The player keeps
		// one item, the dagger, equipped in PRIMARY.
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
		// With 50 gold the fine option does nothing: gold, reputation and the lock stay as they
		// were. With 150 gold it pays, and reputation goes from 100 to 300.
		playNewGame();
		build("Jail: Jail(cellLock=@Jail/CellDoor)\nJail/CellDoor: KeyLock(lockLevel=Hard)");
		player.setReputation(100);
		// modifyGold adds a delta, so adding 50 minus the current gold leaves exactly 50.
		player.inventory.modifyGold(50 - player.inventory.getGold());
		GameActorNpc jailer = addNpc("Jailer");
		talkTo(jailer);
		chooseOption("Pay the fine (100 credits). (Pay 100 gold)");
		Assert.Equal(50, player.inventory.getGold());
		Assert.Equal(100, player.getReputation());
		Assert.True(Jail.instance.cellLock.isLocked());
		// back to the jailer's dialog; Bye ends it
		Assert.True(Host.Boot.runUntil(() => !shown("GuiDialogOptions/Options"), 60));
		waitForOptions();
		tap(GuiDialogOptionPanel.instance.elemBye);
		Assert.True(Host.Boot.runUntil(() => !CutScene.cutSceneIsRunning, 300));

		// with the fine in hand: paid, reputation restored, the cell opened
		player.inventory.modifyGold(100);
		talkTo(jailer);
		chooseOption("Pay the fine (100 credits). (Pay 100 gold)");
		// 50 + 100 = 150 before paying; the 100-gold fine leaves 50.
		Assert.Equal(50, player.inventory.getGold());
		Assert.Equal(300, player.getReputation());
		Assert.False(Jail.instance.cellLock.isLocked());
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TradeRefusesAPurchaseShortOfCreditsAndAQuestItemFetchesNothing()
	{
		playNewGame();
		// Adding the negative of the current gold leaves the player with none, so any purchase is
		// short.
		player.inventory.modifyGold(-player.inventory.getGold());
		player.inventory.addItemInstance(ItemDefMgr.getItemDef("ScrapMetal"));
		GameActorNpc trader = addNpc("Trader", extra: "; merchantLootDefId=MerchantGeneral");
		talkTo(trader);
		tap(GuiDialogOptionPanel.instance.elemTrade);
		Assert.True(Host.Boot.runUntil(() => shown("GuiTrade/Items"), 60));
		Inventory shop = GuiInventoryTrade.instance.shopInventory;

		ItemInstance gemSword = shop.findItembyId("GemSword");
		tap(tradeTile(gemSword));
		tap(GuiInventoryTrade.instance.btnBuy);
		tap(GuiConfirmDialog.instance.btnOK);
		// The confirm's OK leaves the same GemSword instance in the shop, gives the player none
		// and spends nothing.
		Assert.Same(gemSword, shop.findItembyId("GemSword"));
		Assert.Null(player.inventory.findItembyId("GemSword"));
		Assert.Equal(0, player.inventory.getGold());

		// a quest item is worth nothing to the merchant: no Sell button
		tap(gui("GuiTrade/BtnModeSell"));
		// ScrapMetal, added above, can be selected and shows its info, but Sell stays off. The
		// starting LightPistol enables Sell.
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
		// Skipping while event 1's panel waits ends the scene: the panel closes and event 2 never
		// removes its five power cells. The completion is still recorded, and the skip button is
		// hidden afterwards.
		playNewGame();
		int cells = player.inventory.getTotalQuantity("PowerCell");
		// allowSkip=true is set so that the BtnSkip tap below can end this scene.
		build("Intro: CutSceneSimple(cutSceneID=Intro; startCondDef=; allowSkip=true), BoxCollider(isTrigger=true)\n"
			+ "Intro/1: EventShowInfo(title=Welcome; msg=Read this first.)\n"
			+ "Intro/2: EventRemoveItem(itemId=PowerCell; quantity=5)");
		enterTrigger("Intro");
		Assert.True(Host.Boot.runUntil(() => InfoPanel.instance.isShown(), 30));
		tap(gui("GuiCutSequence/BtnSkip"));
		Assert.True(Host.Boot.runUntil(() => !CutScene.cutSceneIsRunning, 60));
		Assert.False(InfoPanel.instance.isShown());
		Assert.Equal(cells, player.inventory.getTotalQuantity("PowerCell"));
		Assert.True(player.achievementMgr.verifyAchievement("CutScene_Intro"));
		Assert.False(shown("GuiCutSequence/BtnSkip"));
		Assert.Empty(Engine.errors);
	}
}
