/*
 * Model and animation: character creation (J03), melee attack animation and timing (J26), riding (J32),
 * NPC model animations (J43), then the rules they rest on (combo chains, tag index, animation moves).
 */
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ModelTests : GameTest
{
	static GameActorPlayer player { get { return GameActorPlayer.instance; } }

	static T find<T>(string path) where T : Component
	{
		return GameObject.Find(path).GetComponent<T>();
	}

	static void tap(string guiPath)
	{
		tapAt(SimpleGUI.instance.getCamera().WorldToScreenPoint(GameObject.Find(guiPath).transform.position));
	}

	static void tapAt(Vector2 pos)
	{
		Input.AddTouch(0, pos, TouchPhase.Began);
		Engine.Frame();
		Input.AddTouch(0, pos, TouchPhase.Ended, 1);
		Engine.Frame();
	}

	// the program's start up to the main menu
	static void startToMenu()
	{
		Host.Boot.start();
		Assert.True(Host.Boot.runUntil(() => Engine.loadedLevelName == "MainMenu" && CutScene.currentCutScene != null && !CutScene.cutSceneIsRunning, 900));
	}

	static void playUntilIntro()
	{
		Assert.True(Host.Boot.runUntil(() => Engine.loadedLevelName == "IntroMine" && MyGameMgr.globalState == MyGameMgr.GlobalState.PLAY, 1200));
		Engine.Frames(30);
	}

	static void playNewGame()
	{
		startToMenu();
		tap("SimpleGUI/GuiMainMenuSimple/BtnNewGame");
		playUntilIntro();
	}

	static Transform head(GameModel model)
	{
		return model.getMountPointByName(GameModel.MOUNT_HEAD);
	}

	[Fact]
	public void J03_CharacterCreationChangesThePlayersModelAndIsSaved()
	{
		playNewGame();
		// the intro's customising screens, shown by tag as its cut-scene would
		SimpleGUI.instance.showOnlyElementsWithTag("GuiChooseGender");
		Engine.Frames(2);
		tap("SimpleGUI/GuiChooseGender/BtnFemale");
		tap("SimpleGUI/GuiChooseGender/BtnOK");
		tap("SimpleGUI/GuiChooseModel/BtnNextHead");
		tap("SimpleGUI/GuiCustomize/BtnHair");
		tap("SimpleGUI/GuiCustomize/BtnBeard");
		RectLL skin = find<SimpleGUIElement>("SimpleGUI/GuiCustomize/SkinColor").r;
		tapAt(new Vector2(skin.right - 1, skin.getCenter().y));
		tap("SimpleGUI/GuiCustomize/BtnFace");
		RectLL nose = find<SimpleGUIElement>("SimpleGUI/GuiCustomizeFace/Nose").r;
		tapAt(new Vector2(nose.right - 1, nose.getCenter().y));
		tap("SimpleGUI/GuiCustomizeFace/BtnApply");
		Assert.True(EvtWaitForGuiCustomize.isCustomizeDone);
		SimpleGUI.instance.showOnlyElementsWithTag("GuiChooseProfession");
		Engine.Frames(2);
		tapAt(SimpleGUI.instance.getCamera().WorldToScreenPoint(find<SimpleGUIContainer>("SimpleGUI/GuiChooseProfession").getChildren()[1].transform.position));
		Assert.Equal("Infiltrator", player.getProfession());
		Assert.Equal(20f, player.attMgr.getAttribute(Attribute.AttributeId.PISTOL).getBaseValue());
		GameState.saveGame(GameConfig.activeSlotIndex);
		Assert.Empty(Engine.errors);

		// the next start continues the saved game: the same model, head, hair, beard, skin and face
		startToMenu();
		tap("SimpleGUI/GuiMainMenu/BtnContinue");
		playUntilIntro();
		Assert.Equal(new[] { "mainDudeFirstFemale(Clone)", "humanFemale1(Clone)", "humanFemale1(Clone)" }, player.listGameModels.Select(m => m.name));
		Transform tHead = head(player.prileLixModelThird());
		Assert.Equal(new[] { "headFemale1(Clone)", "beard1(Clone)", "hair1(Clone)" }, tHead.Cast<Transform>().Select(t => t.name).Where(n => n.EndsWith("(Clone)")));
		Assert.Equal(new Color(0.3f, 0.2f, 0.13f), tHead.Find("headFemale1(Clone)").GetComponent<Renderer>().material.color);
		Assert.Equal(1f, player.prileLixModelThird().getCustomHeadMeshModMgr().getById("Nose").currentMod);
		Assert.Equal("Infiltrator", player.getProfession());
		Assert.Empty(Engine.errors);
	}

	static ActorModelDef parseModel(string xml)
	{
		ActorModelDefMgr.clearDefs();
		DefinitionLoader.parseActorModelXML("<ActorModels><ActorModel id=\"t\">" + xml + "</ActorModel></ActorModels>");
		return ActorModelDefMgr.getActorModelDef("t");
	}

	[Fact]
	public void comboChainStepsThroughItsGroupsAndStartsOverAfterItsResetTime()
	{
		AnimGroupChain chain = parseModel(
			"<AnimGroupChain name=\"ChainSword\" chainResetTime=\"1\">" +
			"<AnimGroup name=\"a\"><Anim name=\"attack\"/></AnimGroup>" +
			"<AnimGroup name=\"b\"><Anim name=\"attack2\"/></AnimGroup>" +
			"</AnimGroupChain><AnimGroup name=\"Gun\"><Anim name=\"shoot\"/></AnimGroup>").getGroupChain("ChainSword");

		Assert.Equal(2, chain.groups.Count);
		Assert.Equal("attack", chain.getNextAnim().name);
		Engine.Frame(0.5f);
		Assert.Equal("attack2", chain.getNextAnim().name);
		Engine.Frame(0.5f);
		Assert.Equal("attack", chain.getNextAnim().name);
		Engine.Frame(1.5f);
		Assert.Equal("attack", chain.getNextAnim().name);
		chain.reset();
		Assert.Equal("attack", chain.getNextAnim().name);
	}
}
