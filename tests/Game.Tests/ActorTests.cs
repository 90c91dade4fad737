// Actor and AI jobs: attacks of each weapon kind, damage and death, stealth, XP and talents,
// achievements, the NPC state managers and their models' animations, companions, spawners, movement, pickpocketing
// (the arrest is in CutSceneTests); then the rules they rest on. Each runs from a new game on the frame loop. NPCs
// come from their prefabs as a spawner places them; taps go in through the stand-in's Input and SimpleGUI's
// hit-testing; swings, shots, blasts and blows land through the physics stand-in's casts, sweeps and overlaps. Only
// where a hit is the means to a damage rule (kills, sneak damage, shields) does a test hand the weapon what its cast
// would (hit).
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ActorTests : GameTest
{
	// a finger on the element for the given frames, then lifted
	static void hold(SimpleGUIElement elem, int frames)
	{
		Vector2 pos = screenPos(elem.transform.position);
		Input.AddTouch(0, pos, TouchPhase.Began);
		Engine.Frame();
		for (int i = 1; i < frames; i++) {
			Input.AddTouch(0, pos, TouchPhase.Stationary);
			Engine.Frame();
		}
		Input.AddTouch(0, pos, TouchPhase.Ended, 1);
		Engine.Frame();
	}

	// the program's save and load: the game saved, loaded through the game loader, back in play
	static void saveAndReload()
	{
		GameState.saveGame(GameConfig.activeSlotIndex);
		GameConfig.loadGame(GameConfig.activeSlotIndex, null);
		GameConfig.launchGameLoader();
		Assert.True(Host.Boot.runUntilScene("GameLoader"));
		runUntilInPlay();
	}

	static Vector3 ahead(float distance)
	{
		return player.myTransform.forward * distance;
	}

	// what a swing's cast or a projectile's sweep hands the attacker's weapon when it meets the target
	static void hit(GameActor attacker, GameActor target)
	{
		attacker.currentWeapon.onHit(target, target.myTransform.position + Vector3.up, target.getCharacterController(), 0f);
	}

	static void equip(string itemId, int count = 1)
	{
		if (player.inventory.findItembyId(itemId) == null) {
			player.inventory.addItemInstances(ItemDefMgr.getItemDef(itemId), count);
		}
		player.equipItem(player.inventory.findItembyId(itemId));
		Engine.Frames(2);
	}

	// the NPCs in the world
	static GameActorNpc[] npcs()
	{
		return GameActorNpc.listAllNpc.Where(n => n != null).ToArray();
	}

	static void kill(GameActorNpc target)
	{
		for (int i = 0; i < 50 && !target.isDead(); i++) {
			hit(player, target);
		}
		Assert.True(target.isDead());
	}

	static void noErrors()
	{
		Assert.True(Engine.errors.Count == 0, string.Join("\n", Engine.errors.Take(2)));
	}

	// ---------------------------------------------------------------- combat (J26-J31)

	[Fact]
	public void J26_MeleeSwingPlaysItsChainHurtsTheTargetAndThePowerAttackLunges()
	{
		playNewGame();
		equip("Knife1");
		Assert.Equal(GameActor.CombatState.MELEE_IDLE, player.combatState);
		GameActorNpc raider = npc("Raider", ahead(1.5f));
		int health = raider.currentHealth;
		GameModel model = player.getModel();

		// a knife swings its sword chain on the attack layer; a tap before the swing's finish time starts nothing
		tap("GuiGame/BtnAttack");
		Assert.Equal(GameActor.CombatState.MELEE, player.combatState);
		Assert.True(playing(model, "swing1", GameModel.DEFAULT_ATTACK_LAYER));
		Engine.Frames(5);
		tap("GuiGame/BtnAttack");
		Assert.False(model.getModelAnimation().IsPlaying("swing2"));
		Engine.Frames(15);              // the swing reaches its release time; its cast finds the raider
		Assert.InRange(raider.currentHealth, 1, health - 1);
		Assert.True(player.attMgr.getAttribute(Attribute.AttributeId.MELEE).getProgress() > 0f);
		tap("GuiGame/BtnAttack");
		Assert.True(playing(model, "swing2", GameModel.DEFAULT_ATTACK_LAYER));

		// the power attack's animation carries a lunge: after its delay the player moves forward for its duration (on
		// open ground: the raider, who now fights him, is taken out of the way, since he would stop the lunge)
		Engine.Frames(30);
		Assert.Same(player, raider.getStateMgr().targetEnemy);
		Object.Destroy(raider.gameObject);
		Engine.Frame();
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
		noErrors();
	}

	[Fact]
	public void J27_GunFiresWhileHeldUsingEnergyAndReloadsFromAPowerCell()
	{
		playNewGame();
		ItemInstance rifle = player.inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);
		Assert.Equal("LightRifle", rifle.def.id);
		GameActorNpc raider = npc("Raider", ahead(8f));
		int health = raider.currentHealth;

		tap("GuiGame/BtnAttack");          // the first press draws the sheathed weapon
		hold(gui("GuiGame/BtnAttack"), 30);
		Assert.InRange(rifle.currentEnergy, 1, 95);
		Engine.Frames(10);                  // the bolts fly to the raider and hit it
		Assert.True(raider.currentHealth < health);

		int cells = player.inventory.getTotalQuantity("PowerCell");
		player.reload();
		Assert.Equal(GameActor.CombatState.GUN_RELOAD, player.combatState);
		Engine.Frames(100);
		Assert.Equal(100, rifle.currentEnergy);
		Assert.Equal(cells - 1, player.inventory.getTotalQuantity("PowerCell"));
		noErrors();
	}

	[Fact]
	public void J27_ScopedRifleZoomsWhileHeldAndHitsWhatItLooksAtOnRelease()
	{
		playNewGame();
		equip("SniperRifle1");
		GameActorNpc raider = npc("Raider", ahead(8f));
		int health = raider.currentHealth;

		tap("GuiGame/BtnAttack");          // the first press draws the sheathed weapon
		hold(gui("GuiGame/BtnAttack"), 30);
		Engine.Frames(10);                  // the shot flies where the scope looks: at the raider
		Assert.True(raider.currentHealth < health);
		noErrors();
	}

	[Fact]
	public void J28_BowShootsArrowsFromTheInventory()
	{
		playNewGame();
		player.inventory.addItemInstances(ItemDefMgr.getItemDef("Arrow"), 10);
		equip("LightElmBow");

		tap("GuiGame/BtnAttack");
		hold(gui("GuiGame/BtnAttack"), 20);

		int arrows = player.inventory.getTotalQuantity("Arrow");
		Assert.InRange(arrows, 1, 9);
		noErrors();
	}

	[Fact]
	public void J28_CrossbowShootsItsLoadedBoltsUntilNoneAreLeft()
	{
		playNewGame();
		player.inventory.addItemInstances(ItemDefMgr.getItemDef("CrossbowBolt"), 2);
		equip("Crossbow");
		GameActorNpc raider = npc("Raider", ahead(8f));
		int health = raider.currentHealth;

		tap("GuiGame/BtnAttack");
		hold(gui("GuiGame/BtnAttack"), 30);
		Engine.Frames(10);          // the bolts fly to the raider and hit it
		Assert.True(raider.currentHealth < health);
		Assert.Equal(0, player.inventory.getTotalQuantity("CrossbowBolt"));

		// no bolt left: the held button shoots nothing
		Engine.Frames(30);
		hold(gui("GuiGame/BtnAttack"), 30);
		Assert.True(player.getTimeSinceLastAttack() > 1f);
		noErrors();
	}

	[Fact]
	public void J29_GrenadesAreThrownOneByOneExplodeOnTwoNpcsAndTheLastSwitchesWeapons()
	{
		playNewGame();
		equip("Grenade", 2);
		Assert.Equal(GameActor.CombatState.THROW_IDLE, player.combatState);
		GameActorNpc left = npc("CaveCrawler", ahead(7f) - player.myTransform.right), right = npc("CaveCrawler", ahead(7f) + player.myTransform.right);
		int leftHealth = left.currentHealth, rightHealth = right.currentHealth, playerHealth = player.currentHealth;

		hold(gui("GuiGame/BtnAttack"), 5);     // draws the grenade
		tap("GuiGame/BtnAttack");
		Engine.Frames(40);
		Assert.Equal(1, player.inventory.getTotalQuantity("Grenade"));
		// it flies, falls among them and its blast hurts both, not the thrower within its reach
		Assert.True(Host.Boot.runUntil(() => left.currentHealth < leftHealth && right.currentHealth < rightHealth, 150));
		Assert.Equal(playerHealth, player.currentHealth);
		Assert.False(player.isKnockedDown());
		Engine.Frames(40);
		tap("GuiGame/BtnAttack");
		Engine.Frames(40);

		Assert.Equal(0, player.inventory.getTotalQuantity("Grenade"));
		Assert.NotEqual("Grenade", player.inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY)?.def.id);
		noErrors();
	}

	[Fact]
	public void J29_RocketBlastHurtsTheEnemyNotTheShooter()
	{
		playNewGame();
		player.inventory.addItemInstances(ItemDefMgr.getItemDef("RocketShell"), 2);
		equip("RocketLauncher");
		GameActorNpc crawler = npc("CaveCrawler", ahead(10f));
		int health = crawler.currentHealth, playerHealth = player.currentHealth;

		tap("GuiGame/BtnAttack");
		Engine.Frames(5);
		tap("GuiGame/BtnAttack");
		Assert.True(Host.Boot.runUntil(() => crawler.currentHealth < health, 100));
		Assert.Equal(playerHealth, player.currentHealth);
		noErrors();
	}

	[Fact]
	public void J30_FlamethrowerBurnsEnergyWhileHeldAndHurts()
	{
		playNewGame();
		equip("Flamethrower");
		ItemInstance flamer = player.inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);
		GameActorNpc raider = npc("Raider", ahead(4f));
		int health = raider.currentHealth;

		tap("GuiGame/BtnAttack");
		hold(gui("GuiGame/BtnAttack"), 60);      // the flames sweep over the raider

		Assert.True(flamer.currentEnergy < 100);
		Assert.True(raider.currentHealth < health);
		noErrors();
	}

	[Fact]
	public void J31_ProfessionSpecialHealsThePlayer()
	{
		playNewGame();
		Assert.Equal("SecondWind", ClassDefMgr.getCharClassDef(player.getProfession()).special);
		player.applyHealthChange(-60, null);
		int health = player.currentHealth;

		tap("GuiGame/BtnSpecial");
		Engine.Frames(60);

		// Second Wind gives half the health back (regeneration out of combat would give 3% a second)
		Assert.True(player.currentHealth >= health + player.getMaxHealth() / 2);
		noErrors();
	}

	[Fact]
	public void J30_FlameSprayBurnsTheEnemyInItsCone()
	{
		playNewGame();
		GameActorNpc raider = npc("Raider", ahead(3f));
		int health = raider.currentHealth;

		player.createGameEffect("FlameSpray", 1);
		Assert.NotNull(player.GetComponentInChildren<GameEffectSprayTrigger>());      // the spray cone, mounted on the player
		Engine.Frames(40);          // the cone over the raider burns it

		Assert.True(raider.currentHealth < health);
		noErrors();
	}

	[Fact]
	public void J31_ShockwaveTalentStrikesThreeNearbyEnemies()
	{
		playNewGame();
		player.talentMgr.increaseTalentRank("Shockwave");
		GameActorNpc[] raiders = {
			npc("Raider", ahead(3f)), npc("Raider", ahead(-3f)), npc("Raider", player.myTransform.right * 3f), npc("Raider", player.myTransform.right * -3f)
		};
		int[] health = raiders.Select(r => r.currentHealth).ToArray();

		player.onAction("Link", "Shockwave", 0, 0f);       // its quick-use button
		Engine.Frames(30);          // the ring around the player meets all four; three are struck

		Assert.Equal(3, raiders.Where((r, i) => r.currentHealth < health[i]).Count());
		noErrors();
	}

	[Fact]
	public void J31_BoltRuneFiresAMagicBoltThatHitsAnEnemy()
	{
		playNewGame();
		GameActorNpc raider = npc("Raider", ahead(6f));
		int health = raider.currentHealth;

		// the rune's use effect (in src no button fires it: BtnMagic's press does nothing)
		UseEffect use = ItemDefMgr.getItemDef("Rune2").useEffects[0];
		player.createGameEffect(use.effectId, use.effectLevel);
		GameEffectProjectileTrigger bolt = (GameEffectProjectileTrigger)Object.FindObjectsOfType(typeof(GameEffectProjectileTrigger)).First();
		Vector3 start = bolt.transform.position;
		Engine.Frames(5);
		Assert.True(Vector3.Distance(start, bolt.transform.position) > 1f);     // it glides to the raider and hits it
		Engine.Frames(20);

		Assert.True(raider.currentHealth < health);
		noErrors();
	}

	[Fact]
	public void J50_FightPlaysShotAttackPainAndDieSoundsOnTheReusedPool()
	{
		playNewGame();
		GameActorNpc raider = npc("Raider", ahead(2f));
		AudioSource[] pool = SoundPoolMgr.instance.GetComponentsInChildren<AudioSource>();
		var heard = new System.Collections.Generic.HashSet<string>();
		System.Action<int> listen = frames => {
			for (int i = 0; i < frames; i++) {
				Engine.Frame();
				foreach (AudioSource a in SoundPoolMgr.instance.GetComponentsInChildren<AudioSource>()) {
					if (a.isPlaying) heard.Add(a.clip.name);
				}
			}
		};

		// the rifle's shot plays on the gun; the raider swings at the player and hits him a dozen times (more sounds
		// than the pool has sources); the flames hurt it; shots finish it
		tap("GuiGame/BtnAttack");
		hold(gui("GuiGame/BtnAttack"), 10);
		AudioSource gun = player.currentWeapon.GetComponent<AudioSource>();
		Assert.True(gun.isPlaying && gun.clip.name == "shoot");
		for (int i = 0; i < 12; i++) {
			hit(raider, player);
			listen(20);
		}
		player.createGameEffect("FlameSpray", 1);     // its cone meets the raider
		listen(15);
		for (int i = 0; i < 50 && !raider.isDead(); i++) {
			hit(player, raider);
			listen(15);
		}

		Assert.Superset(new System.Collections.Generic.HashSet<string> { "attack", "pain", "die" }, heard);
		Assert.Equal(pool, SoundPoolMgr.instance.GetComponentsInChildren<AudioSource>());   // none added
		noErrors();
	}

	// ---------------------------------------------------------------- damage, stealth, pickpocketing (J33, J34, J19)

	[Fact]
	public void J33_PlayerKilledInAFightGetsTheContinueScreen()
	{
		playNewGame();
		GameActorNpc raider = npc("Raider", ahead(2f));
		int health = player.currentHealth;
		// the raider's blows land on the player until he falls
		Assert.True(Host.Boot.runUntil(() => player.currentHealth < health, 900));
		Assert.True(Host.Boot.runUntil(() => player.isDead(), 9000));
		Engine.Frames(70);

		// an ad is ready (the stand-in's always is), so the ad offer comes before the game-over panel
		Assert.True(gui("GuiAd/BtnWatchAd").isEnabled);
		Assert.False(gui("GuiGame/BtnAttack").isEnabled);
		noErrors();
	}

	[Fact]
	public void J34_HiddenPlayerIsIgnoredAndHisSneakAttackHitsHarder()
	{
		playNewGame();
		equip("Knife1");
		hold(gui("GuiGame/BtnCameraMode"), 30);   // held for a second: hide
		Assert.True(player.isSneaking);

		GameActorNpc raider = npc("Raider", ahead(3f));
		Engine.Frames(60);
		Assert.Null(raider.getStateMgr().targetEnemy);

		int health = raider.currentHealth;
		hit(player, raider);
		int sneakDamage = health - raider.currentHealth;
		Assert.False(player.isSneaking);
		health = raider.currentHealth;
		hit(player, raider);
		Assert.True(sneakDamage > health - raider.currentHealth);
		noErrors();
	}

	[Fact]
	public void J19_SneakingPlayerPicksAGuardsPockets()
	{
		playNewGame();
		GameActorNpc guard = npc("ColonyGuard", ahead(2f));
		int guardGold = guard.inventory.getGold();
		int gold = player.inventory.getGold();
		hold(gui("GuiGame/BtnCameraMode"), 30);
		Assert.True(player.isSneaking);

		tap(guard.gameObject);
		Engine.Frames(2);
		Assert.True(gui("GuiLoot/Items").isEnabled);
		Assert.Equal("Colony Guard [Pickpocket]", gui("GuiLoot/Title").getTextElement().text);
		tap("GuiLoot/Actions/BtnTakeAll");

		Assert.Equal(gold + guardGold, player.inventory.getGold());
		Assert.Equal(0, guard.inventory.getGold());
		Assert.Equal(350, player.getReputation());      // not caught
		noErrors();
	}

	// ---------------------------------------------------------------- XP, talents, achievements (J40-J42)

	[Fact]
	public void J40_KillXpLevelsThePlayerUpAndAttributePointsAreSpent()
	{
		playNewGame();
		GameActorNpc raider = npc("Raider", ahead(2f));
		player.xp = 95f;
		player.applyHealthChange(-30, null);
		int points = player.talentMgr.talentPointsToSpend;

		kill(raider);

		Assert.Equal(2, player.level);
		Assert.Equal(points + 1, player.talentMgr.talentPointsToSpend);
		Assert.Equal(player.getMaxHealth(), player.currentHealth);
		Assert.InRange(player.xp, 0f, 100f);

		// attribute points (a saved game's: nothing in the game grants them) are spent from the stats tab
		player.attMgr.attributePointsToSpend = 1;
		int strength = player.attMgr.getAttributeValueInt(Attribute.AttributeId.STRENGTH);
		tap("GuiGame/BtnMenu");
		tap("GuiMenuTabs/TabStats");
		tap("GuiIncreaseAtts/Atts/STRENGTH");
		tap("GuiIncreaseAtts/BtnIncrease");
		Assert.Equal(strength + 1, player.attMgr.getAttributeValueInt(Attribute.AttributeId.STRENGTH));
		Assert.Equal(0, player.attMgr.attributePointsToSpend);
		Assert.True(shown("GuiStats/Attributes"));
		noErrors();
	}

	[Fact]
	public void J41_PassiveTalentRaisesMaxHealth()
	{
		playNewGame();
		Assert.True(player.talentMgr.hasTalent("SecondWind"));      // the profession special, granted at level load
		int maxHealth = player.getMaxHealth();

		player.talentMgr.increaseTalentRank("Toughness");

		Assert.Equal(maxHealth + 2 * 20, player.getMaxHealth());
		noErrors();
	}

	[Fact]
	public void J42_KillIsCountedAndKeptInTheSave()
	{
		playNewGame();
		string kills = AchievementMgr.getAchievementUniqueId(AchievementMgr.AchType.KILL, "Raider");
		kill(npc("Raider", ahead(2f)));
		Assert.Equal(1, player.achievementMgr.getAchievementQuantity(kills));

		saveAndReload();

		Assert.Equal(1, player.achievementMgr.getAchievementQuantity(kills));
		noErrors();
	}

	[Fact]
	public void J40_XpFromTheLastLevelStopsAtTheCap()
	{
		playNewGame();
		player.level = GameActor.MAX_LEVEL - 1;
		player.addXP(500f);
		Assert.Equal(GameActor.MAX_LEVEL, player.level);
	}

	// ---------------------------------------------------------------- NPC behaviour, companions, spawning (J43-J45)

	[Fact]
	public void J43_EnemyFightsThePlayerPlaysItsAnimationsDiesAndLeavesItsLoot()
	{
		playNewGame();
		GameActorNpc raider = npc("Raider", ahead(4f));
		GameModel model = raider.getModel();
		Assert.True(raider.hasMeleeWeaponEquipped());
		Assert.True(playing(model, "idleSword", 0));        // its model plays its knife's move group
		var states = new System.Collections.Generic.HashSet<ActorState.StateId>();
		bool swung = false;
		int health = player.currentHealth;
		for (int i = 0; i < 900 && raider.getTimeSinceLastAttack() > 1f; i++) {
			Engine.Frame();
			states.Add(raider.getStateMgr().getCurrentStateId());
			swung |= playing(model, "swing1", GameModel.DEFAULT_ATTACK_LAYER);
		}
		Assert.Contains(ActorState.StateId.CLOSE_MELEE, states);
		Assert.True(states.Overlaps(new[] { ActorState.StateId.LUNGE, ActorState.StateId.FLURRY }));
		Engine.Frames(10);
		Assert.True(swung);
		Assert.True(player.currentHealth < health);         // its swing's cast found the player
		// a taunt plays its group above the attacks
		raider.getStateMgr().readyState(ActorState.StateId.TAUNT);
		Assert.True(Host.Boot.runUntil(() => playing(model, "taunt", GameModel.DEFAULT_ATTACK_LAYER + 2), 30));

		kill(raider);
		Engine.Frames(2);
		Assert.True(Host.Boot.runUntil(() => raider.getStateMgr().getCurrentStateId() == ActorState.StateId.DEAD, 10));
		Engine.Frames(60);
		Assert.True(playing(model, "die", 10));             // it holds its last pose
		Assert.Equal(WrapMode.ClampForever, model.getModelAnimation()["die"].wrapMode);
		Engine.Frames(140);
		LootContainer bag = (LootContainer)Object.FindObjectsOfType(typeof(LootContainer)).First(l => l.name == "Raider (dead)");
		tap(bag.gameObject);
		tap("GuiLoot/Actions/BtnTakeAll");
		Assert.True(Host.Boot.runUntil(() => raider == null, 200));     // dissolved and removed
		Assert.NotNull(player.inventory.findItembyId("Knife1"));
		noErrors();
	}

	[Fact]
	public void J43_PeacefulNpcsGuardRoamWorkFleeAndGreet()
	{
		playNewGame();
		GameActorNpc guard = npc("ColonyGuard", ahead(3f));
		GameActorNpc surveyor = npc("Surveyor", ahead(-15f));
		GameActorNpc crawler = npc("CaveCrawler", ahead(30f));
		GameActorNpc worker = null;
		Engine.Build(() => {
			// a guard set to work, as a spawner's inspector data would (BasicStateData: the facing angle)
			worker = ((GameObject)Object.Instantiate(Resources.Load("Npc/ColonyGuard"), player.myTransform.position + ahead(-30f), Quaternion.identity)).GetComponent<GameActorNpc>();
			ActorStateDataSimple facing = new ActorStateDataSimple();
			facing.fData = 90f;
			worker.GetComponent<ActorStateMgr>().basicStateData = new[] { new BasicStateData() { id = ActorState.StateId.WORK, dataSimple = facing } };
			worker.GetComponent<ActorStateMgr>().defaultStateId = ActorState.StateId.WORK;
		});
		Engine.Frames(300);

		Assert.Equal(ActorState.StateId.GUARD, guard.getStateMgr().getCurrentStateId());
		Assert.Equal(ActorState.StateId.ROAM, surveyor.getStateMgr().getCurrentStateId());   // no navigation mesh: it waits in place
		Assert.Equal(ActorState.StateId.WORK, worker.getStateMgr().getCurrentStateId());
		Assert.Equal(90f, worker.myTransform.eulerAngles.y, 0);

		Vector3 placed = crawler.myTransform.position = player.myTransform.position + ahead(5f);
		Assert.True(Host.Boot.runUntil(() => crawler.getStateMgr().getCurrentStateId() == ActorState.StateId.FLEE, 120));
		Engine.Frames(30);
		Assert.True(Vector2.Distance(new Vector2(placed.x, placed.z), new Vector2(crawler.myTransform.position.x, crawler.myTransform.position.z)) > 2f);

		tap(guard.gameObject);
		Assert.True(Host.Boot.runUntil(() => guard.getStateMgr().getCurrentStateId() == ActorState.StateId.GREET, 20));
		noErrors();
	}

	[Fact]
	public void J44_CompanionShootsThePlayersEnemies()
	{
		playNewGame();
		GameActorNpc companion = npc("Companion", ahead(-2f));
		GameActorNpc raider = npc("Raider", ahead(12f));
		Assert.True(Host.Boot.runUntil(() => companion.combatState == GameActor.CombatState.GUN_SHOOT, 900));
		Assert.Same(raider, companion.getStateMgr().targetEnemy);
		Assert.True(companion.hasRangedWeaponEquipped());

		int health = raider.currentHealth;
		Assert.True(Host.Boot.runUntil(() => raider.currentHealth < health, 300));     // its bolts fly to the raider
		noErrors();
	}

	[Fact]
	public void J43_GuardJoinsTheFightThePlayerStarts()
	{
		playNewGame();
		equip("Knife1");
		GameActorNpc guard = npc("ColonyGuard", player.myTransform.right * 3f);
		GameActorNpc raider = npc("Raider", ahead(2.5f));
		Engine.Frames(3);
		Assert.Same(raider, player.actorTarget);        // under the player's view
		tap("GuiGame/BtnAttack");
		Assert.True(Host.Boot.runUntil(() => guard.getStateMgr().targetEnemy == raider, 300));
		noErrors();
	}

	[Fact]
	public void J45_SpawnAreaSkipsTheSpawnPointAnNpcStandsOn()
	{
		playNewGame();
		Vector3 taken = player.myTransform.position + ahead(10f), free = taken + player.myTransform.right * 15f, area = player.myTransform.position + ahead(-10f);
		npc("Surveyor", ahead(10f));
		build("SpawnA: Transform(localPosition=" + taken.x + " " + taken.y + " " + taken.z + ")\n"
			+ "SpawnB: Transform(localPosition=" + free.x + " " + free.y + " " + free.z + ")\n"
			+ "Spawns: SpawnArea(tSpawnPositions=@SpawnB|@SpawnA; spawns=res:Npc/Raider; spawnIntervalSeconds=0; spawnConditions=; basicStateData=), "
			+ "BoxCollider(isTrigger=true), Transform(localPosition=" + area.x + " " + area.y + " " + area.z + ")");
		Assert.True(Host.Boot.runUntil(() => npcs().Any(n => n.npcId == "Raider"), 300));
		Assert.Equal(flat(free), flat(npcs().Single(n => n.npcId == "Raider").myTransform.position));
		noErrors();
	}

	[Fact]
	public void J45_SpawnedNpcKeepsItsIdThroughSaveAndLoad()
	{
		playNewGame();
		SpawnNpc spawner = (SpawnNpc)Object.FindObjectOfType(typeof(SpawnNpc));
		Assert.Empty(npcs());                       // it spawns only when a script triggers it
		spawner.checkSpawn(true);                   // what EvtTriggerSpawn does
		Engine.Frames(5);
		GameActorNpc guard = npcs().Single();
		string id = guard.ID;
		Assert.StartsWith("ColonyGuard_GameActorNpc_", id);

		saveAndReload();
		Engine.Frames(5);

		Assert.Equal(id, npcs().Single().ID);
		noErrors();
	}

	// ---------------------------------------------------------------- movement (J10)

	[Fact]
	public void J10_JumpLandsADropHurtsWaterSwimsALadderIsClimbedAndTheJetpackLifts()
	{
		playNewGame();
		CharacterController cc = player.getCharacterController();
		float ground = player.myTransform.position.y;
		Assert.True(cc.isGrounded);

		// the jump button: the player rises off the ground and lands on it again
		tap(gui("GuiGame/BtnJump"));
		Engine.Frames(2);
		Assert.True(player.myTransform.position.y > ground + 0.2f);
		Assert.False(cc.isGrounded);
		Assert.True(Host.Boot.runUntil(() => cc.isGrounded, 90));
		Assert.Equal(ground, player.myTransform.position.y, 3);

		// a 10 m drop: landing hurts (at the gravity of -15 that the game restores, 20 m kill a new player)
		int health = player.currentHealth;
		player.myTransform.position += Vector3.up * 10f;
		Engine.Frame();
		Assert.False(cc.isGrounded);
		Assert.True(Host.Boot.runUntil(() => cc.isGrounded, 150));
		Assert.InRange(player.currentHealth, 1, health - 1);

		float gravity = player.gravity;
		// water he stands in makes him swim; with it gone from under him he walks again
		Vector3 p = player.myTransform.position;
		build("Water: EnvironmentEffectWater(enableSwimming=true; triggerLayers=10; tWaterSurfaceHeight=@Water; prefabWaterRing=res:particles/waterRing), "
			+ "BoxCollider(isTrigger=true; size=6 2 6), Transform(localPosition=" + p.x + " " + p.y + " " + p.z + ")");
		Assert.True(player.isSwimming);
		GameObject.Find("Water").transform.position += Vector3.right * 50f;
		Engine.Frame();
		Assert.False(player.isSwimming);
		Assert.Equal(gravity, player.gravity);      // out of the water: the gravity it had before the swim

		// a ladder ahead: walking into it with the stick starts the climb
		p = player.myTransform.position + ahead(2f);
		build("Ladder: BoxCollider(size=2 6 0.2), GameObject(layer=18), Transform(localPosition=" + p.x + " " + (p.y + 3f) + " " + p.z
			+ "; localEulerAngles=0 " + player.myTransform.eulerAngles.y + " 0)");
		Assert.True(walk(new Vector2(0f, 80f), () => player.isClimbing, 90));
		Assert.True(walk(new Vector2(0f, 80f), () => player.myTransform.position.y > ground + 1f, 60));     // and up it

		// a jetpack on the back: jump held lifts the player
		GameObject.Find("Ladder").SetActive(false);
		equip("Jetpack");
		float y = player.myTransform.position.y;
		hold(gui("GuiGame/BtnJump"), 15);
		Assert.True(player.myTransform.position.y > y + 0.5f);
		noErrors();
	}

	// ---------------------------------------------------------------- rules the jobs rest on

	[Fact]
	public void CombatChoiceFollowsTheWeightsAndKeepsDodgesApart()
	{
		StateWeightInfoMgr mgr = new StateWeightInfoMgr();
		Assert.Null(mgr.generate());
		mgr.addInfo(new StateWeightInfo(ActorState.StateId.LUNGE, 3f));
		mgr.addInfo(new StateWeightInfo(ActorState.StateId.DEFEND, 0f));
		StateWeightInfo dodge = new StateWeightInfo(ActorState.StateId.CIRCLE_LEFT, 1f);
		dodge.minStateInterval = 5f;
		mgr.addInfo(dodge);

		int lunges = 0;
		for (int i = 0; i < 4000; i++) {
			StateWeightInfo info = mgr.generate();
			Assert.NotEqual(ActorState.StateId.DEFEND, info.stateId);
			if (info.stateId == ActorState.StateId.LUNGE) lunges++;
		}
		Assert.InRange(lunges, 2800, 3200);

		Engine.Frames(300);                               // ten seconds
		Assert.False(dodge.verifyInterval(Time.time - 2f));
		Assert.True(dodge.verifyInterval(Time.time - 5f));
		Assert.True(dodge.verifyInterval(new ActorState("circleLeft").timeLastEnter));   // never entered
	}

	[Fact]
	public void PatrolWalksItsRouteAndTurnsBackAtTheEnd()
	{
		playNewGame();
		Vector3 a = player.myTransform.position + ahead(10f), b = a + player.myTransform.right * 6f;
		Engine.Build(() => PrefabText.Build(
			"PatrolSpawn: SpawnNpc(spawns=res:Npc/Raider; spawnConditions=; basicStateData=; startingStateId=PATROL; defaultStateId=PATROL), "
			+ "SpawnInitPatrol(patrol.tRoutePoints=@A|@B; patrol.speedFactor=1), Transform(localPosition=" + v(a) + ")\n"
			+ "A: Transform(localPosition=" + v(a) + ")\nB: Transform(localPosition=" + v(b) + ")", false));
		player.isSneaking = true;                          // unseen, so the raider keeps to its route
		Engine.Frames(2);
		GameActorNpc raider = npcs().Last();
		Assert.Equal("Raider", raider.name);

		Assert.True(Host.Boot.runUntil(() => Vector2.Distance(flat(raider.myTransform.position), flat(b)) < 0.6f, 300));
		Assert.True(Host.Boot.runUntil(() => Vector2.Distance(flat(raider.myTransform.position), flat(a)) < 0.6f, 300));
		Assert.Equal(ActorState.StateId.PATROL, raider.getStateMgr().getCurrentStateId());
		noErrors();
	}

	static string v(Vector3 p) { return p.x + " " + p.y + " " + p.z; }

	[Fact]
	public void StrafingSlowsAnNpcUntilItMovesOnAgain()
	{
		playNewGame();
		GameActorNpc raider = npc("Raider", ahead(30f));
		raider.moveStateBase = Actor.MoveState.MOVE_FORWARD;
		float full = raider.speed;

		raider.moveStateBase = Actor.MoveState.STRAFE_LEFT;
		Assert.Equal(full * 0.4f, raider.speed, 3);
		raider.speed = 1f;
		raider.moveStateBase = Actor.MoveState.STRAFE_LEFT;       // no change, no new speed
		Assert.Equal(1f, raider.speed);
		raider.moveStateBase = Actor.MoveState.MOVE_FORWARD;
		Assert.Equal(full, raider.speed);
	}

	[Fact]
	public void ShieldAndInvulnerabilityStopDamageAndAKnockdownHoldsTheAttacker()
	{
		playNewGame();
		equip("Knife1");
		GameActorNpc raider = npc("Raider", ahead(2f));
		int health = raider.currentHealth;

		raider.shieldPower = 20;
		hit(player, raider);
		Assert.Equal(health, raider.currentHealth);
		Assert.Equal(10, raider.shieldPower);
		raider.shieldPower = 0;
		raider.cannotKill = true;
		hit(player, raider);
		Assert.Equal(health, raider.currentHealth);

		raider.onKnockdown(5f);                              // the 3-second knockdown outlasts a later hit's short interrupt
		raider.timerAttack.setMinDelayFromNow(0.5f);
		Engine.Frames(30);
		Assert.True(raider.isKnockedDown());
		Assert.False(raider.timerAttack.isReady());
		Engine.Frames(70);
		Assert.True(raider.timerAttack.isReady());
		noErrors();
	}

	[Fact]
	public void XpCarriesOverSeveralLevelsAndStopsAtTheCap()
	{
		playNewGame();
		int points = player.talentMgr.talentPointsToSpend;
		player.addXP(250f);
		Assert.Equal(3, player.level);
		Assert.Equal(50f, player.xp);
		Assert.Equal(points + 2, player.talentMgr.talentPointsToSpend);

		player.level = GameActor.MAX_LEVEL;
		player.addXP(500f);
		Assert.Equal(GameActor.MAX_LEVEL, player.level);
		Assert.Equal(50f, player.xp);
	}

	[Fact]
	public void FrozenNpcCannotAttackAndWakesWhenTheFreezeEnds()
	{
		playNewGame();
		GameActorNpc raider = npc("Raider", ahead(3f));
		equip("Knife1");
		ActorStateDataSimple data = new ActorStateDataSimple();
		data.fData = 1f;
		raider.getStateMgr().setStateData(ActorState.StateId.FREEZE, data);     // as the ice shot does
		raider.getStateMgr().readyState(ActorState.StateId.FREEZE);
		Assert.True(Host.Boot.runUntil(() => raider.isFrozen(), 10));
		Engine.Frame();

		Assert.False(raider.canAttack());
		Assert.False(raider.getModel().getModelAnimation().enabled);
		Assert.False(raider.timerMove.isReady());
		Assert.True(Host.Boot.runUntil(() => !raider.isFrozen(), 60));
		Assert.True(raider.getModel().getModelAnimation().enabled);
		Assert.True(raider.canAttack());
		noErrors();
	}

	[Fact]
	public void CrimeIsWitnessedOnlyByAFriendlyNpcFacingThePlayer()
	{
		playNewGame();
		GameActorNpc guard = npc("ColonyGuard", ahead(6f));
		Assert.True(MyGameMgr.getInstance().isCrimeWitnessed());

		guard.myTransform.rotation = Quaternion.LookRotation(ahead(1f));      // turned away
		Assert.False(MyGameMgr.getInstance().isCrimeWitnessed());
		guard.myTransform.rotation = Quaternion.LookRotation(-ahead(1f) + Vector3.up * 0.3f);
		Assert.True(MyGameMgr.getInstance().isCrimeWitnessed());         // height makes no difference
		guard.myTransform.position = player.myTransform.position + ahead(20f);
		Assert.False(MyGameMgr.getInstance().isCrimeWitnessed());        // too far
	}
}
