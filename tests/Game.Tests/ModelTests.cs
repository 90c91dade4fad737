/*
 * Model and animation: character creation (J03), riding (J32; the attack and NPC animations of J26 and J43 are
 * checked in ActorTests), then the rules they rest on (combo chains, move groups, animation moves).
 */
using System.Linq;
using InControl;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ModelTests : GameTest
{
	static Transform head(GameModel model)
	{
		return model.getMountPointByName(GameModel.MOUNT_HEAD);
	}

	[Fact]
	public void J03_NewGamesIntroCreatesTheCharacterThenPansAndTeachesAndIsKeptOnContinue()
	{
		startNewGame();
		// the new player stands in the intro's trigger at the start point
		Assert.Equal(GameObject.Find("IntroStart").transform.position, player.myTransform.position);
		Assert.True(Host.Boot.runUntil(() => shown("GuiChooseGender"), 5));
		Assert.False(shown("GuiGame/BtnAttack"));
		tap("GuiChooseGender/BtnFemale");
		tap("GuiChooseGender/BtnOK");
		tap("GuiChooseModel/BtnNextHead");
		tap("GuiCustomize/BtnHair");
		tap("GuiCustomize/BtnBeard");
		RectLL skin = gui("GuiCustomize/SkinColor").r;
		tap(new Vector2(skin.right - 1, skin.getCenter().y));
		tap("GuiCustomize/BtnFace");
		RectLL nose = gui("GuiCustomizeFace/Nose").r;
		tap(new Vector2(nose.right - 1, nose.getCenter().y));
		tap("GuiCustomizeFace/BtnApply");
		Assert.True(Host.Boot.runUntil(() => shown("GuiChooseProfession"), 5));
		tap(((SimpleGUIContainer)gui("GuiChooseProfession")).getChildren()[1]);
		Assert.Equal("Infiltrator", player.getProfession());
		Assert.Equal(20f, player.attMgr.getAttribute(Attribute.AttributeId.PISTOL).getBaseValue());
		tap("GuiChooseProfessionOK");
		Assert.True(Host.Boot.runUntil(() => GameObject.Find("IntroPan") != null && GameObject.Find("IntroPan").transform.position == player.myTransform.position, 300));

		// placed in the pan's and the tutorial's triggers
		Engine.Frames(2);
		Assert.Equal(CameraMgr.Mode.Free, CameraMgr.instance.cameraModeId);
		Assert.Equal(GameObject.Find("ViewStart").transform.position, Camera.main.transform.position);
		Assert.True(Host.Boot.runUntil(() => !CutScene.cutSceneIsRunning, 150));
		Assert.Equal(CameraMgr.Mode.Third, CameraMgr.instance.cameraModeId);
		Assert.True(shown("GuiGame/BtnAttack"));
		Assert.True(Host.Boot.runUntil(() => InfoPanel.instance.isShown(), 150));
		Assert.Equal("Tutorial", InfoPanel.instance.elemTitle.getTextElement().text);
		tap(InfoPanel.instance.elemBtnOK);
		Assert.True(Host.Boot.runUntil(() => player.achievementMgr.verifyAchievement("__TutorialMovement"), 10));
		// the chosen profession's special, learned as the intro's zone connection reloads the scene: Infiltrator cloaks
		tap("GuiGame/BtnSpecial");
		Engine.Frames(30);
		Assert.Contains(player.gameEffectMgr.listGameEffects, e => e.def.id == "Stealth");
		tap("GuiGame/BtnMenu");
		tap("GuiGameMenu/BtnSave");
		Assert.Empty(Engine.errors);

		// the next start continues the saved game: the same model, head, hair, beard, skin, face and profession;
		// the intro, recorded as played, doesn't run again
		bootToMenu();
		tap("GuiMainMenu/BtnContinue");
		runUntilInPlay();
		Assert.Equal(new[] { "mainDudeFirstFemale(Clone)", "humanFemale1(Clone)", "humanFemale1(Clone)" }, player.listGameModels.Select(m => m.name));
		Transform tHead = head(player.getModelThird());
		Assert.Equal(new[] { "headFemale1(Clone)", "beard1(Clone)", "hair1(Clone)" }, tHead.Cast<Transform>().Select(t => t.name).Where(n => n.EndsWith("(Clone)")));
		Assert.Equal(new Color(0.3f, 0.2f, 0.13f), tHead.Find("headFemale1(Clone)").GetComponent<Renderer>().material.color);
		Assert.Equal(1f, player.getModelThird().getCustomHeadMeshModMgr().getById("Nose").currentMod);
		Assert.Equal("Infiltrator", player.getProfession());
		enterTrigger("IntroStart");
		enterTrigger("IntroPan");
		Assert.False(CutScene.cutSceneIsRunning);
		Assert.Empty(Engine.errors);
	}

	// the face and face-detail cycle buttons (no screen of the shipped scenes carries them) step the player's face
	[Fact]
	public void J03_FaceButtonsStepThePlayersFaceAndItsDetail()
	{
		playNewGame();
		GameObject buttons = new GameObject("FaceButtons");
		buttons.AddComponent<CycleFace>().onEvent(null);
		CycleFaceDetail back = buttons.AddComponent<CycleFaceDetail>();
		back.cycleForward = false;
		back.onEvent(null);
		Assert.Equal(1, player.getFace());
		Assert.Equal(GameModel.FACE_DETAIL_TEXTURES.Length - 1, player.getFaceDetailIndex());
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J32_RidingCarriesThePlayerOnTheHorseUsesFuelAndDismounts()
	{
		playNewGame();
		player.inventory.addItemInstance(ItemDefMgr.getItemDef("RideBeacon"));
		// its quick-use link (BtnActorAction sends the player the button's Link action): EvtRidableMount mounts the
		// ride once the screen has gone dark
		player.onAction("Link", "RideBeacon", 0, 0f);
		Assert.True(CutScene.cutSceneIsRunning);
		Assert.False(player.isRiding);
		Assert.True(Host.Boot.runUntil(() => !CutScene.cutSceneIsRunning, 200));
		Assert.True(player.isRiding);
		Engine.Frames(2);
		GameModelRidable horse = player.getEffectRidable().getRidableModel();
		Assert.Equal(horse.rideSpeed, player.baseSpeed);
		Assert.True(player.getModel().transform.IsChildOf(horse.transform));
		Assert.Equal(CameraMgr.Mode.Ride, CameraMgr.instance.cameraModeId);
		Assert.True(shown("GuiGame/BtnInventory"));
		Assert.NotNull(player.inventory.findItembyId("RideBeacon"));    // charges -1: not used up
		Assert.Equal(player.myTransform.position, horse.transform.position);
		Assert.True(playing(player.getModel(), GameModel.ANIM_IDLE_RIDE, 0));

		// the stick forward: the horse runs with the player on it, at its ride speed
		InputDevice pad = new InputDevice("Gamepad");
		InputManager.AttachDevice(pad);
		Vector3 start = player.myTransform.position;
		pad.LeftStickY.UpdateWithValue(1f);
		Engine.Frames(30);
		Vector3 moved = player.myTransform.position - start;
		Assert.InRange(new Vector2(moved.x, moved.z).magnitude, horse.rideSpeed * 0.8f, horse.rideSpeed * 1.1f);
		Assert.Equal(player.myTransform.position, horse.transform.position);
		Assert.True(playing(horse, GameModel.ANIM_RUN, 0));
		Assert.True(playing(player.getModel(), GameModel.ANIM_RIDE_FORWARD, 0));
		pad.LeftStickY.UpdateWithValue(0f);
		Engine.Frames(3);

		// the special (boost) burns fuel; jump gets off: the horse goes back to its pool
		tap("GuiGame/BtnSpecial");
		Assert.Equal(99f, horse.currentVehicleFuel);
		Engine.Frames(30);
		// out of fuel: Refuel uses a Fuel Cell and fills the tank
		horse.currentVehicleFuel = 0f;
		int cells = player.inventory.getTotalQuantity("FuelCell");
		Engine.Frame();
		tap("GuiGame/BtnRefuel");
		Assert.Equal(100f, horse.currentVehicleFuel);
		Assert.Equal(cells - 1, player.inventory.getTotalQuantity("FuelCell"));
		tap("GuiGame/BtnJump");
		Assert.False(player.isRiding);
		Assert.False(horse.gameObject.activeSelf);
		Assert.Same(player.myTransform, player.getModel().transform.parent);
		Assert.Equal(GameActorPlayer.DEFAULT_MOVE_SPEED, player.baseSpeed);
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
		GameModel model = player.getModelEquip();     // its ManualAnimator keeps movement from animating it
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
		GameModel model = player.getModel();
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
