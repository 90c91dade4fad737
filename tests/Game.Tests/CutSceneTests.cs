// Cut-scene jobs, part 1: NPC dialog, trade, training, quests (part 2: CutSceneScriptTests.cs; the main
// menu's cut-scene is checked in CoreTests).
// Each runs from a new game on the frame loop through the game's own classes. Taps go in through the stand-in's Input,
// SimpleGUI's hit-testing and the physics stand-in's rays and triggers.
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public partial class CutSceneTests : GameTest
{
	// a friendly NPC of the given definition two metres in front of the player
	static GameActorNpc addNpc(string npcId, string stateMgr = "ActorFriendlyStateMgr(basicStateData=; defaultStateId=GUARD)", string extra = "")
	{
		Transform tPlayer = player.transform;
		Vector3 p = tPlayer.position + tPlayer.forward * 2;
		build(npcId + ": GameActorNpc(npcId=" + npcId + "; prefabGameModel=res:characters/npc/humanNpc" + extra + "), CharacterController(center=0 1 0), ActorControllerDefault, "
			+ stateMgr + ", Transform(localPosition=" + p.x + " " + p.y + " " + p.z + "; localEulerAngles=0 180 0)");
		return GameActorNpc.listAllNpc.Last();
	}

	static string cutText()
	{
		return GuiCutSequence.instance.elemCutText.getTextElement().text;
	}

	// the player taps the NPC on screen and the dialog runs to its options
	static void talkTo(GameActorNpc npc)
	{
		tap(npc.gameObject);
		Assert.True(Host.Boot.runUntil(() => CutScene.cutSceneIsRunning, 60));
		waitForOptions();
	}

	static void waitForOptions()
	{
		Assert.True(Host.Boot.runUntil(() => shown("GuiDialogOptions/Options"), 900));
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

	[Fact]
	public void J22_ActivateButtonTalksToTheFriendlyInSight()
	{
		playNewGame();
		addNpc("Foreman");
		Engine.Frames(2);
		tap("GuiGame/BtnActivate");
		Assert.True(Host.Boot.runUntil(() => CutScene.cutSceneIsRunning, 60));
		waitForOptions();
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

		tap(foreman.gameObject);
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
		Assert.True(shown("GuiGame/BtnAttack"));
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
		Assert.True(Host.Boot.runUntil(() => shown("GuiTrade/Items"), 60));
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
		tap(gui("GuiTrade/BtnModeSell"));
		ItemInstance pistol = player.inventory.findItembyId("LightPistol");
		int offer = pistol.getGoldValue(GuiInventory.GOLD_FACTOR_SELL);
		Assert.True(offer > 0 && offer < pistol.getGoldValue(GuiInventory.GOLD_FACTOR_BUY));
		tap(tradeTile(pistol));
		tap(GuiInventoryTrade.instance.btnSell);
		tap(GuiConfirmDialog.instance.btnOK);
		Assert.Equal(500 - price + offer, player.inventory.getGold());
		Assert.Null(player.inventory.findItembyId("LightPistol"));

		tap(gui("GuiTrade/BtnDone"));
		Assert.True(Host.Boot.runUntil(() => !CutScene.cutSceneIsRunning, 200));
		Assert.False(shown("GuiTrade/Items"));
		Assert.True(shown("GuiGame/BtnAttack"));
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
		Engine.Frames(10);
		// the event log's line stays in play after the dialog's end shows the game's screen
		SimpleText line = GameEventLog.instance.txtEvent;
		Assert.True(line.isEnabled && line.text == "Trained Melee to 30");
		// once its time is up, the game's screen coming back doesn't show it again
		Engine.Frames(120);
		Assert.False(line.isEnabled);
		tap("GuiGame/BtnMenu");
		tap("GuiMenuTabs/TabResume");
		Assert.True(shown("GuiGame/BtnAttack") && !line.isEnabled);
		// MELEE 0-30 rises; PISTOL is at the trainer's top; AUTO_RIFLE (10-40) is below his range; STEALTH he doesn't teach
		Assert.Equal(30, player.attMgr.getAttribute(Attribute.AttributeId.MELEE).getBaseValue());
		Assert.Equal(30, player.attMgr.getAttribute(Attribute.AttributeId.PISTOL).getBaseValue());
		Assert.Equal(5, player.attMgr.getAttribute(Attribute.AttributeId.AUTO_RIFLE).getBaseValue());
		Assert.Equal(3, player.attMgr.getAttribute(Attribute.AttributeId.STEALTH).getBaseValue());
		Assert.True(shown("GuiGame/BtnAttack"));
		Assert.Empty(Engine.errors);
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
		build("ScoutOrders: CutSceneSimple(cutSceneID=ScoutOrders; startCondDef=), BoxCollider(isTrigger=true)\nScoutOrders/1: EventQuest(questId=ScoutRun; stepName=Report)");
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
}
