// World jobs: lock-picking, hacking, jail, gates/elevators/hazards/platforms/portal, a turret, day cycle and
// fog; then the rules they rest on. Locks, terminals and doors are tapped on screen; triggers are walked into.
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class WorldTests : GameTest
{
	static void touch(int finger, Vector2 pos, TouchPhase phase, float dt = 1 / 30f)
	{
		Input.AddTouch(finger, pos, phase);
		Engine.Frame(dt);
	}

	[Fact]
	public void J36_LockedChestOpensLockpickPanelPickingOpensItAndBrokenPickIsUsedUp()
	{
		playNewGame();
		player.inventory.addItemInstances(ItemDefMgr.getItemDef("Lockpick"), 2);
		build("Chest: LootChest(unlockConditions=), KeyLock(lockLevel=Average), BoxCollider, AudioSource, GameObject(layer=17), " + ahead(2f, 0.5f));
		LootChest chest = find<LootChest>("Chest");

		tap(chest.gameObject);
		Engine.Frame();
		Assert.True(shown("GuiLockpick"));
		Assert.False(shown("GuiGame/BtnAttack"));
		Assert.False(chest.isOpen);

		// the pick held at the centre points nowhere; a hard turn of the lock with a second finger (one slow frame:
		// the panel turns by the finger's last move times the frame time) breaks it
		Vector2 center = new Vector2(Screen.width / 2, Screen.height / 2);
		touch(0, center, TouchPhase.Began);
		touch(0, center, TouchPhase.Stationary);
		Input.AddTouch(0, center, TouchPhase.Stationary);
		touch(1, new Vector2(1000, 100), TouchPhase.Began);
		Input.AddTouch(0, center, TouchPhase.Stationary);
		touch(1, new Vector2(1000, 600), TouchPhase.Moved);
		Input.AddTouch(0, center, TouchPhase.Ended);
		touch(1, new Vector2(1000, 600), TouchPhase.Ended, 0.3f);
		Engine.Frames(40);
		Assert.Equal(1, player.inventory.getTotalQuantity("Lockpick"));
		Assert.True(find<KeyLock>("Chest").isLocked());
		float skill = player.attMgr.getAttributeValue(Attribute.AttributeId.PICK_LOCK);

		// the pick swept round the lock finds the spot where it opens, the lock held by a second finger
		touch(1, new Vector2(1000, 360), TouchPhase.Began);
		for (int i = 0; i < 8 && find<KeyLock>("Chest").isLocked(); i++) {
			Vector2 dir = new Vector2((float)System.Math.Cos(i * System.Math.PI / 4), (float)System.Math.Sin(i * System.Math.PI / 4));
			Input.AddTouch(0, center + dir * 200, i == 0 ? TouchPhase.Began : TouchPhase.Moved);
			touch(1, new Vector2(1000, 360), TouchPhase.Stationary);
			Input.AddTouch(0, center + dir * 200, TouchPhase.Stationary);
			touch(1, new Vector2(1000, 360), TouchPhase.Stationary);
		}
		Assert.False(find<KeyLock>("Chest").isLocked());
		Assert.True(player.attMgr.getAttributeValue(Attribute.AttributeId.PICK_LOCK) > skill);
		Input.AddTouch(0, center, TouchPhase.Ended);
		touch(1, new Vector2(1000, 360), TouchPhase.Ended);
		Assert.True(Host.Boot.runUntil(() => shown("GuiGame/BtnAttack"), 60));

		tap(chest.gameObject);
		Assert.True(chest.isOpen);
		Engine.Frames(2);
		Assert.True(shown("GuiLoot/Items"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J37_LockedTerminalsOpenTheirHackingPanelsAndSolvingUnlocks()
	{
		playNewGame();
		terminals("Hacking; lockLevel=Easy");
		KeyLock lock1 = find<KeyLock>("Terminal1"), lock2 = find<KeyLock>("Terminal2");

		// codes: tap while each code's passing number is its own
		tap(lock1.gameObject);
		Engine.Frame();
		Assert.True(shown("GuiHacking/Codes"));
		SimpleGUIElement[] codes = find<SimpleGUIContainer>("SimpleGUI/GuiHacking/Codes").getChildren().FindAll(e => e.isEnabled).OrderBy(e => e.containerOrder).ToArray();
		Assert.Equal(3, codes.Length);
		foreach (SimpleGUIElement code in codes) {
			Assert.True(Host.Boot.runUntil(() => code.elemData1 == code.elemInt.ToString(), 300));
			touch(0, new Vector2(640, 300), TouchPhase.Began);
			touch(0, new Vector2(640, 300), TouchPhase.Ended);
		}
		Assert.False(lock1.isLocked());
		Assert.True(Host.Boot.runUntil(() => shown("GuiGame/BtnAttack"), 60));

		// nodes: draw a line from each node to the other of its number
		tap(lock2.gameObject);
		Engine.Frame();
		Assert.True(shown("GuiHacking2/Nodes"));
		SimpleGUIElement[] nodes = find<GuiHackingPanel2>("SimpleGUI/GuiHacking2/Nodes").elements;
		for (int n = 0; n < 3; n++) {
			SimpleGUIElement[] pair = nodes.Where(e => e.elemInt == n).ToArray();
			touch(0, pair[0].r.getCenter(), TouchPhase.Began);
			touch(0, pair[1].r.getCenter(), TouchPhase.Moved);
			touch(0, pair[1].r.getCenter(), TouchPhase.Ended);
		}
		Assert.True(Host.Boot.runUntil(() => !lock2.isLocked(), 60));
		Assert.True(Host.Boot.runUntil(() => shown("GuiGame/BtnAttack"), 60));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J37_HackingPanelLeftMidAttemptDoesNotSwitchTheGuiLater()
	{
		playNewGame();
		terminals("Hacking");
		KeyLock lock2 = find<KeyLock>("Terminal2");
		tap(lock2.gameObject);
		Engine.Frame();
		Assert.True(shown("GuiHacking2/Nodes"));
		SimpleGUI.instance.showOnlyElementsWithTags("GuiMenuTabs", "GuiInventory");
		Engine.Frames(600);                    // past the attempt's 15 s
		Assert.True(shown("GuiInventory/Items"));
		Assert.False(shown("GuiGame/BtnAttack"));
		Assert.True(lock2.isLocked());
		Assert.Empty(Engine.errors);
	}

	static string at(Vector3 p, float dx, float dz)
	{
		return "Transform(localPosition=" + (p.x + dx) + " " + p.y + " " + (p.z + dz) + ")";
	}

	// a place the given metres ahead of the player and up from his feet
	static string ahead(float distance, float up)
	{
		Vector3 p = player.transform.position + player.transform.forward * distance + Vector3.up * up;
		return "Transform(localPosition=" + p.x + " " + p.y + " " + p.z + ")";
	}

	// two hacking terminals on the wall ahead of the player, the second to his right; the first of the lock type given
	static void terminals(string lockType)
	{
		Vector3 side = player.transform.right;
		build("Terminal1: WorldDoorway(tDestination=@Terminal1; unlockConditions=), KeyLock(lockType=" + lockType + "), BoxCollider(size=0.6 0.6 0.2), GameObject(layer=17), " + ahead(2.2f, 1.6f) + "\n"
			+ "Terminal2: WorldDoorway(tDestination=@Terminal2; unlockConditions=), KeyLock(lockType=Hacking2), BoxCollider(size=0.6 0.6 0.2), GameObject(layer=17), " + ahead(2.2f, 1.6f));
		GameObject.Find("Terminal2").transform.position += side;
	}

	[Fact]
	public void J35_JailHoldsThePlayerUntilTheJailerReleasesHim()
	{
		playNewGame();
		Vector3 p = player.transform.position;
		player.setReputation(100);              // a criminal, sent to the cell he stands in
		build("_LocJail: BoxCollider(isTrigger=true; size=6 4 6), " + at(p, 0, 0) + "\n"
			+ "CellDoor: WorldDoorway(tDestination=@JailExit; unlockConditions=), KeyLock(lockLevel=Hard), BoxCollider(size=1.5 2 0.2), GameObject(layer=17), " + ahead(2.5f, 1f) + "\n"
			+ "JailExit: " + at(p, 0, 10) + "\n"
			+ "Jail: Jail(cellLock=@CellDoor)\n"
			+ "Jailer: GameActorNpc(npcId=Jailer; prefabGameModel=res:characters/npc/humanNpc), CharacterController(center=0 1 0), ActorControllerDefault, "
			+ "ActorJailerStateMgr(basicStateData=; defaultStateId=GUARD), " + at(p, 4, 0));
		Jail.instance.onSendToJail();

		// the cell door holds him: no lockpick, no way out; the jailer keeps a criminal in
		tap(GameObject.Find("CellDoor"));
		Assert.True(Host.Boot.runUntil(() => GameEventLog.instance.txtEvent.text == "You need a lockpick.", 300));
		Engine.Frames(60);
		Assert.Equal(flat(p), flat(player.transform.position));
		Assert.True(Jail.instance.cellLock.isLocked());

		// his name cleared, the jailer opens the cell and the door lets him out
		player.setReputation(300);
		Assert.True(Host.Boot.runUntil(() => !Jail.instance.cellLock.isLocked(), 30));
		Assert.True(Host.Boot.runUntil(() => GuiCutSequence.instance.elemCutText.getTextElement().text == "Your fine is paid. You are free to go.", 300));
		Assert.True(Host.Boot.runUntil(() => shown("GuiDialogOptions/Options"), 600));
		tap(GuiDialogOptionPanel.instance.elemBye);
		Assert.True(Host.Boot.runUntil(() => !CutScene.cutSceneIsRunning, 300));
		tap(GameObject.Find("CellDoor"));
		Assert.True(Host.Boot.runUntil(() => flat(player.transform.position) == flat(GameObject.Find("JailExit").transform.position), 600));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J46_GatesAndLiftsMoveHazardsHurtPlatformsCarryAndThePortalPullsThePlayerIn()
	{
		playNewGame();
		Vector3 p = player.transform.position;
		build("Gate: Gate, " + at(p, 20, 20) + "\n"
			+ "GateScene: CutSceneSimple(cutSceneID=OpenGate; startCondDef=), BoxCollider(isTrigger=true; size=2 2 2), " + at(p, 0, 3) + "\n"
			+ "GateScene/1: EventToggleGate(gate=@Gate)");

		// walked into, a cut-scene opens the gate: it slides up over two seconds
		Vector3 gateClosed = GameObject.Find("Gate").transform.position;
		player.transform.position = p + new Vector3(0, 0, 3);
		Engine.Frames(30);
		Assert.True(find<Gate>("Gate").isOpen);
		Assert.InRange(GameObject.Find("Gate").transform.position.y - gateClosed.y, 1f, 3f);
		Assert.True(Host.Boot.runUntil(() => !CutScene.cutSceneIsRunning, 120));
		Engine.Frames(30);
		Assert.Equal(gateClosed + new Vector3(0, 4, 0), GameObject.Find("Gate").transform.position);

		// the lift he steps into carries him up ten metres on its floor; stepping out, he is out of it
		player.transform.position = p;
		build("Lift: Elevator(timeMove=0.5), BoxCollider(isTrigger=true; size=2 2 2), " + at(p, 0, 0) + "\n"
			+ "Lift/Floor: BoxCollider(size=2 0.2 2), GameObject(layer=8), Transform(localPosition=0 -0.1 0)");
		Assert.True(Elevator.playerInElevator);
		Engine.Frames(20);
		Assert.Equal(p.y + 10, GameObject.Find("Lift").transform.position.y, 3);
		Assert.Equal(p.y + 10, player.transform.position.y, 2);
		player.transform.position = p + new Vector3(0, 0, -3);
		Engine.Frame();
		Assert.False(Elevator.playerInElevator);

		// spikes he walks into hurt once
		int health = player.currentHealth;
		build("Spikes: EnvironmentEffectDamage(minDamage=20; maxDamage=20; triggerLayers=10), BoxCollider(isTrigger=true), " + at(p, 0, -6));
		player.transform.position = p + new Vector3(0, 0, -6);
		Engine.Frames(3);
		Assert.InRange(player.currentHealth, health - 20, health - 1);     // 20, less what his profession's armour takes

		// a moving platform he stands on takes him along
		build("Platform: WorldPlatform, BoxCollider(isTrigger=true; size=6 2 6), " + at(p, 0, -9));
		player.transform.position = p + new Vector3(0, 0, -9);
		Engine.Frame();
		Vector3 before = player.transform.position;
		GameObject.Find("Platform").transform.position += new Vector3(2, 0, 1);
		Engine.Frame();
		Assert.Equal(flat(before) + new Vector2(2, 1), flat(player.transform.position));

		// the portal pulls the player in and knocks him down
		build("PortalTarget: " + at(player.transform.position, 10, 0) + "\nPortal: PortalEffect(tTargetPos=@PortalTarget)");
		Assert.True(Host.Boot.runUntil(() => PortalEffect.instance.isCompleted, 300));
		Assert.True(Vector3.Distance(player.transform.position, GameObject.Find("PortalTarget").transform.position) < 1.5f);
		Assert.True(player.isKnockedDown());
		Assert.Empty(Engine.errors);
	}

	// a turret finds the player's model in its range, turns to him and its shots hurt him
	[Fact]
	public void J46_TurretFindsThePlayerAndItsShotsHurtHim()
	{
		playNewGame();
		build("Turret: Turret(interval=0.5; projectilePrefab=res:projectiles/turretShot; tSource=), " + ahead(12f, 2f));
		int health = player.currentHealth;
		Assert.True(Host.Boot.runUntil(() => player.currentHealth < health, 300));
		Assert.Empty(Engine.errors);
	}

	// a wrong tap fails the codes; the lines must be drawn within 15 s; either way the lock stays locked
	[Fact]
	public void HackingFailsOnAWrongTapAndWhenItsFifteenSecondsRunOut()
	{
		playNewGame();
		terminals("Hacking");
		KeyLock lock1 = find<KeyLock>("Terminal1"), lock2 = find<KeyLock>("Terminal2");

		tap(lock1.gameObject);
		Engine.Frame();
		SimpleGUIElement code = find<SimpleGUIContainer>("SimpleGUI/GuiHacking/Codes").getChildren().First(e => e.isEnabled && e.containerOrder == 0);
		Assert.True(Host.Boot.runUntil(() => code.elemData1 != "" && code.elemData1 != code.elemInt.ToString(), 300));
		touch(0, new Vector2(640, 300), TouchPhase.Began);
		touch(0, new Vector2(640, 300), TouchPhase.Ended);
		Assert.Equal("Hacking Attempt\nFailed", find<SimpleText>("SimpleGUI/GuiHacking/Info").text);
		Assert.True(Host.Boot.runUntil(() => shown("GuiGame/BtnAttack"), 60));
		Assert.True(lock1.isLocked());

		tap(lock2.gameObject);
		Engine.Frames(300);
		Assert.True(shown("GuiHacking2/Nodes"));
		Assert.InRange(float.Parse(find<SimpleText>("SimpleGUI/GuiHacking2/Time").text), 4.5f, 5.5f);
		Assert.True(Host.Boot.runUntil(() => shown("GuiGame/BtnAttack"), 200));
		Assert.Equal("Hacking Attempt\nFailed", find<SimpleText>("SimpleGUI/GuiHacking2/Info").text);
		Assert.True(lock2.isLocked());
		Assert.Empty(Engine.errors);
	}

	// J38's lock: a locked zone connection opens its lock's panel instead of leaving; unlocked, it takes the player on
	[Fact]
	public void LockedZoneConnectionHoldsTheTravelUntilUnlocked()
	{
		playNewGame();
		build("SealedHatch: ZoneConnection(targetSceneName=mine; targetObjectName=FromIntro; unlockConditions=), KeyLock(lockType=Hacking), BoxCollider(isTrigger=true)");
		Engine.Frames(70);                     // the connection arms two seconds after it starts
		enterTrigger("SealedHatch");
		Engine.Frame();
		Assert.True(shown("GuiHacking/Codes"));
		tap(gui("GuiHacking/BtnDone"));       // gives up
		Assert.True(Host.Boot.runUntil(() => shown("GuiGame/BtnAttack"), 60));
		Assert.Equal("IntroMine", Engine.loadedLevelName);

		find<KeyLock>("SealedHatch").unlock();      // as a solved panel does (J36, J37)
		enterTrigger("SealedHatch");
		Assert.True(Host.Boot.runUntilScene("mine", 600));
		Assert.Empty(Engine.errors);
	}

	// a door's ConditionType.OWN_ITEM condition holds once the player owns the item
	[Fact]
	public void DoorSealedUntilThePlayerOwnsTheItem()
	{
		playNewGame();
		Vector3 p = player.transform.position;
		build("Beyond: " + at(p, 0, 10));
		Engine.Build(() => {
			WorldDoorway door = new GameObject("Door").AddComponent<WorldDoorway>();
			door.tDestination = GameObject.Find("Beyond").transform;
			door.unlockConditions = new[] { new ConditionDef(ConditionDef.ConditionType.OWN_ITEM, "Blueprint", null, 1) };
			door.gameObject.AddComponent<BoxCollider>().size = new Vector3(1.5f, 2f, 0.2f);
			door.gameObject.layer = MyGameMgr.LAYER_ACTIVATABLE;
			door.transform.position = p + player.transform.forward * 2.5f + Vector3.up;
		});
		Engine.Frame();

		tap(GameObject.Find("Door"));
		Assert.True(Host.Boot.runUntil(() => GameEventLog.instance.txtEvent.text == "The door is sealed.", 300));
		Assert.Equal(flat(p), flat(player.transform.position));

		player.inventory.addItemInstance(ItemDefMgr.getItemDef("Blueprint"));
		tap(GameObject.Find("Door"));
		Assert.True(Host.Boot.runUntil(() => flat(player.transform.position) == flat(GameObject.Find("Beyond").transform.position), 120));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J47_DayCycleFollowsTimeOfDayAndFogFollowsItsSettings()
	{
		RenderSettings.fog = true;
		RenderSettings.fogColor = Color.white;
		RenderSettings.fogStartDistance = 10;
		RenderSettings.fogEndDistance = 100;
		Light sun = null;
		ConfigureFog cf = null;
		Material mat = new Material();
		Engine.Build(() => {
			new GameObject("MyGameMgr").AddComponent<MyGameMgr>();
			GameObject objSun = new GameObject("Sun");
			sun = objSun.AddComponent<Light>();
			DayCycleLight dcl = objSun.AddComponent<DayCycleLight>();
			dcl.lights = new Light[0];
			dcl.lightColors = new[] { Color.red };
			dcl.lightIntensities = new[] { 0f };
			dcl.disableAtIntensity = 0.1f;
			objSun.AddComponent<DayCycleTransform>().cycleRotation = DayCycleTransform.RotationCycle.SPIN_X;
			DayCycleRenderSettings dcr = new GameObject("Sky").AddComponent<DayCycleRenderSettings>();
			dcr.fogColors = new[] { Color.black };
			dcr.ambientColors = new Color[0];
			cf = new GameObject("Fog").AddComponent<ConfigureFog>();
			cf.mats = new[] { mat };
		});
		MyGameMgr.globalState = MyGameMgr.GlobalState.PLAY;
		MyGameMgr.gameTick = MyGameMgr.TICKS_PER_DAY / 4 - 1;
		Engine.Frame();              // the clock ticks: a quarter of the day gone, morning

		Assert.Equal(0.25f, MyGameMgr.getPercentDay());
		Assert.Equal(Color.Lerp(Color.white, Color.red, 0.5f), sun.color);
		Assert.Equal(0.5f, sun.intensity, 3);
		Assert.True(sun.enabled);
		Assert.Equal(90f, sun.transform.eulerAngles.x, 1);
		Assert.Equal(Color.Lerp(Color.white, Color.black, 0.5f), RenderSettings.fogColor);

		MyGameMgr.gameTick = MyGameMgr.TICKS_PER_DAY / 2 - 1;
		// noon: the light's darkest step switches it off
		Assert.True(Host.Boot.runUntil(() => MyGameMgr.gameTick == MyGameMgr.TICKS_PER_DAY / 2, 40));
		Assert.Equal(Color.red, sun.color);
		Assert.False(sun.enabled);
		Assert.Equal(Color.black, RenderSettings.fogColor);

		// the fog configuration copies the render settings' fog into the fog materials, or its own values
		cf.onConfigure();
		Assert.Equal(Color.black, mat.GetColor("_FogColor"));
		Assert.Equal(100f, mat.GetFloat("_FogFar"));
		cf.overrideRenderSettings = true;
		cf.fogColor = Color.blue;
		cf.fogEndDistance = 50;
		cf.onConfigure();
		Assert.Equal(Color.blue, mat.GetColor("_FogColor"));
		Assert.Equal(50f, mat.GetFloat("_FogFar"));

		new GameObject("BtnFog").AddComponent<BtnToggleFog>().onEvent(null);
		Assert.False(RenderSettings.fog);
		Assert.Empty(Engine.errors);
	}
}
