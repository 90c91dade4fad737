// The quest log, reached from a new game as a player does: quests started by dialog (a part of CutSceneTests,
// whose dialog helpers it uses), then the Quests tab of the game menu.
using System.Linq;
using UnityEngine;
using Xunit;

public partial class CutSceneTests
{
	static string[] rows(string list)
	{
		return find<SimpleGUIContainer>("SimpleGUI/" + list).getChildren().Select(e => e.getTextElement().text).ToArray();
	}

	[Fact]
	public void J23_QuestLogListsQuestsShowsTheTappedOnesStepsTracksAndAbandons()
	{
		playNewGame();                        // the main quest comes with the new game; the foreman gives the second
		talkTo(addNpc("Foreman"));
		chooseOption("I will help with the supply line.");
		Assert.True(Host.Boot.runUntil(() => cutText() == "Drive off two raiders, then bring me three pieces of scrap metal.", 60));
		waitForOptions();
		tap(GuiDialogOptionPanel.instance.elemBye);
		Assert.True(Host.Boot.runUntil(() => !CutScene.cutSceneIsRunning, 200));

		tap("GuiGame/BtnMenu");
		tap("GuiMenuTabs/TabQuests");
		Assert.Equal(new[] { "Out of the Mine (tracked)", "Supply Run" }, rows("GuiQuests/List"));
		Assert.False(shown("GuiQuests/Steps"));
		tapRow("GuiQuests/List", "Supply Run");
		Assert.True(shown("GuiQuests/Steps") && shown("GuiQuests/BtnTrack"));
		string steps = ((SimpleText)gui("GuiQuests/Steps")).text;        // the journal, newest step first
		Assert.StartsWith("--Part 2--\nRaiders attack the supply line.", steps);
		Assert.Contains("--Part 1--\nThe foreman needs help with the supply line.", steps);
		Assert.Equal("Slay Raider (0/2)", ((SimpleText)gui("GuiQuests/Goals")).text.Trim());

		tap("GuiQuests/BtnTrack");
		Assert.Equal("SupplyRun", player.questMgr.getTrackedQuestId());
		Assert.Equal(new[] { "Supply Run (tracked)", "Out of the Mine" }, rows("GuiQuests/List"));
		tapRow("GuiQuests/List", "Out of the Mine");
		tap("GuiQuests/BtnAbandon");
		Assert.False(player.questMgr.isStarted("Main"));
		Assert.Equal(new[] { "Supply Run (tracked)" }, rows("GuiQuests/List"));
		Assert.False(shown("GuiQuests/Steps"));
		Assert.Empty(Engine.errors);
	}
}
