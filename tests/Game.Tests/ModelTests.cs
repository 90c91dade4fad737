/*
 * Model and animation: character creation (J03), melee attack animation and timing (J26), riding (J32),
 * NPC model animations (J43), then the rules they rest on (combo chains, tag index, animation moves).
 */
using System.Linq;
using InControl;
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

	static bool playing(GameModel model, string anim, int layer)
	{
		AnimationState state = model.getModelAnimation()[anim];
		return model.getModelAnimation().IsPlaying(anim) && state.layer == layer;
	}

	// scene objects as the engine builds them (plain object format), woken together
	static void build(string objects)
	{
		Engine.Build(() => PrefabText.Build(objects, false));
		Engine.Frames(2);
	}

	[Fact]
	public void J26_AttackPlaysItsChainAnimationsAndTheLungeMovesAsTheAnimationSays()
	{
		playNewGame();
		player.inventory.addItemInstance(ItemDefMgr.getItemDef("Knife1"));
		player.equipItem(player.inventory.findItembyId("Knife1"));
		Engine.Frames(2);
		GameModel model = player.prileLixModel();

		// a knife swings its sword chain on the attack layer; a tap before the swing's finish time starts nothing
		tap("SimpleGUI/GuiGame/BtnAttack");
		Assert.True(playing(model, "swing1", GameModel.DEFAULT_ATTACK_LAYER));
		Engine.Frames(5);
		tap("SimpleGUI/GuiGame/BtnAttack");
		Assert.False(model.getModelAnimation().IsPlaying("swing2"));
		Engine.Frames(15);
		tap("SimpleGUI/GuiGame/BtnAttack");
		Assert.True(playing(model, "swing2", GameModel.DEFAULT_ATTACK_LAYER));

		// the power attack's animation carries a lunge: after its delay the player moves forward for its duration
		Engine.Frames(30);
		Vector3 start = player.myTransform.position, forward = player.myTransform.forward;
		player.createGameEffect("PowerAttack", 1);
		Engine.Frames(2);
		Assert.True(playing(model, "powerAttack", GameModel.DEFAULT_ATTACK_LAYER + 1));
		Assert.Equal(0f, Vector3.Dot(player.myTransform.position - start, forward), 3);
		Engine.Frames(12);
		float lunge = Vector3.Dot(player.myTransform.position - start, forward);
		Assert.InRange(lunge, 1f, 2f);
		Engine.Frames(10);
		Assert.Equal(lunge, Vector3.Dot(player.myTransform.position - start, forward), 3);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J32_RidingCarriesThePlayerOnTheHorseUsesFuelAndDismounts()
	{
		playNewGame();
		player.inventory.addItemInstance(ItemDefMgr.getItemDef("RideBeacon"));
		player.onAction("Link", "RideBeacon", 0, 0f);
		Assert.True(Host.Boot.runUntil(() => player.isRiding && !CutScene.cutSceneIsRunning, 200));
		Engine.Frames(2);
		GameModelRidable horse = player.prileLixEffectRidable().getRidableModel();
		Assert.Equal(player.myTransform.position, horse.transform.position);
		Assert.True(playing(player.prileLixModel(), GameModel.ANIM_IDLE_RIDE, 0));

		// the stick forward: the horse runs with the player on it, at its ride speed
		InputDevice pad = new InputDevice("Gamepad");
		InputManager.AttachDevice(pad);
		try {
			Vector3 start = player.myTransform.position;
			pad.LeftStickY.UpdateWithValue(1f);
			Engine.Frames(30);
			Vector3 moved = player.myTransform.position - start;
			Assert.InRange(new Vector2(moved.x, moved.z).magnitude, horse.rideSpeed * 0.8f, horse.rideSpeed * 1.1f);
			Assert.Equal(player.myTransform.position, horse.transform.position);
			Assert.True(playing(horse, GameModel.ANIM_RUN, 0));
			Assert.True(playing(player.prileLixModel(), GameModel.ANIM_RIDE_FORWARD, 0));
			pad.LeftStickY.UpdateWithValue(0f);
			Engine.Frames(3);
		}
		finally {
			InputManager.DetachDevice(pad);
			InputHandler.hasController = false;
		}

		// the special (boost) burns fuel; jump gets off: the horse goes back to its pool
		tap("SimpleGUI/GuiGame/BtnSpecial");
		Assert.Equal(99f, horse.currentVehicleFuel);
		Engine.Frames(30);
		tap("SimpleGUI/GuiGame/BtnJump");
		Assert.False(player.isRiding);
		Assert.False(horse.gameObject.activeSelf);
		Assert.Same(player.myTransform, player.prileLixModel().transform.parent);
		Assert.Equal(GameActorPlayer.DEFAULT_MOVE_SPEED, player.baseSpeed);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J43_NpcModelPlaysTheAnimationsItsStatesAskFor()
	{
		playNewGame();
		Vector3 p = player.myTransform.position + player.myTransform.forward * 8f;
		build("Raider: GameActorNpc(npcId=Raider; prefabGameModel=res:characters/npc/humanNpc), CharacterController(isGrounded=true), ActorControllerDefault, AudioSource, "
			+ "ActorMeleeEnemyStateMgr(basicStateData=; defaultStateId=GUARD; meleeStateInfo.lungeWeight=1), Transform(localPosition=" + p.x + " " + p.y + " " + p.z + "; localEulerAngles=0 180 0)");
		GameActorNpc raider = GameActorNpc.listAllNpc.Last();
		GameModel model = raider.prileLixModel();
		ActorStateMgr states = raider.getStateMgr();

		// guarding with its knife: the sword move group's idle
		Assert.True(Host.Boot.runUntil(() => playing(model, "idleSword", 0), 30));
		// a flurry swings its weapon's chain on the attack layer
		states.readyState(ActorState.StateId.FLURRY);
		Assert.True(Host.Boot.runUntil(() => model.getModelAnimation().IsPlaying("swing1"), 90));
		Assert.Equal(GameModel.DEFAULT_ATTACK_LAYER, model.getModelAnimation()["swing1"].layer);
		// a taunt plays its Taunt group above the attacks
		states.readyState(ActorState.StateId.TAUNT);
		Assert.True(Host.Boot.runUntil(() => playing(model, "taunt", GameModel.DEFAULT_ATTACK_LAYER + 2), 30));
		// dead: its die animation holds its last pose
		raider.applyHealthChange(-10000, player);
		Engine.Frames(60);
		Assert.True(playing(model, "die", 10));
		Assert.Equal(WrapMode.ClampForever, model.getModelAnimation()["die"].wrapMode);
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

	[Fact]
	public void MoveGroupChangeSwitchesThePlayingLoopNowButLeavesAPlayingHitAndUnknownTagsPlayTheirName()
	{
		playNewGame();
		GameModel model = player.prileLixModelEquip();     // its ManualAnimator keeps movement from animating it
		model.setCurrentAnimMoveGroup(GameModel.ANIM_GROUP_MOVE_DEFAULT);
		model.queueAnimationByTag(GameModel.ANIM_IDLE);
		model.queueAnimationByTag(GameModel.ANIM_HIT_RIGHT);
		Assert.True(playing(model, "idle", 0));

		model.setCurrentAnimMoveGroup(GameModel.ANIM_GROUP_MOVE_GUN);
		Assert.True(playing(model, "idleGun", 0));
		Assert.False(model.getModelAnimation().IsPlaying("idle"));
		Assert.True(playing(model, "hitRight", GameModel.DEFAULT_HIT_LAYER));
		Assert.False(model.getModelAnimation().IsPlaying("hitRightGun"));
		Assert.Equal("hitLeftGun", model.queueAnimationByTag(GameModel.ANIM_HIT_LEFT).name);
		Assert.Equal(GameModel.ANIM_CLIMB, model.queueAnimationByTag(GameModel.ANIM_CLIMB).name);
	}

	[Fact]
	public void AnAnimationsMoveStartsWithItOnceAndAgainOnlyAfterItEnded()
	{
		playNewGame();
		GameModel model = player.prileLixModel();
		Vector3 left = -player.myTransform.right, start = player.myTransform.position;
		float moved() { return Vector3.Dot(player.myTransform.position - start, left); }

		model.queueAnimation(GameModel.ANIM_ROLL_LEFT);       // rollLeft: 8 to the left for 0.5 s
		Engine.Frames(9);
		model.queueAnimation(GameModel.ANIM_ROLL_LEFT);       // still rolling: no second move
		Engine.Frames(9);
		float roll = moved();
		Assert.InRange(roll, 3f, 5f);
		Engine.Frames(10);
		Assert.Equal(roll, moved(), 3);

		Engine.Frames(10);                                    // the roll has ended: it moves again
		model.queueAnimation(GameModel.ANIM_ROLL_LEFT);
		Engine.Frames(20);
		Assert.InRange(moved() - roll, 3f, 5f);
	}
}
