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
		build(npcId + ": GameActorNpc(npcId=" + npcId + "; prefabGameModel=res:characters/npc/humanNpc" + extra + "), CharacterController, ActorController, "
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
}
