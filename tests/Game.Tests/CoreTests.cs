// Core framework jobs (issue 3): boot, menu, new game, save/load, options, HUD layout, ads, IAP shop,
// world items, scene travel, camera modes, music, VR; then the rules they rest on.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Records the callbacks GameMgr sends, in order.
public class RecordingBehaviour : GameBehaviour
{
	public System.Collections.Generic.List<string> calls = new System.Collections.Generic.List<string>();
	public override void onGameInit(InitLevel level) { calls.Add("init " + level); }
	public override void onUpdate() { calls.Add("update"); }
	public override void onFrame() { calls.Add("frame"); }
	public override void onGameTick() { calls.Add("tick"); }
	public override void onGameSave() { calls.Add("save"); }
	public override void onGameLoad() { calls.Add("load"); }
	public override void onSceneChange() { calls.Add("scene"); }
	public override void onGameUnpause() { calls.Add("unpause"); }
}

[Collection("Engine")]
public class CoreRuleTests : GameTest
{
	static MyGameMgr newGameMgr()
	{
		MyGameMgr mgr = null;
		Engine.Build(() => mgr = new GameObject("MyGameMgr").AddComponent<MyGameMgr>());
		return mgr;
	}

	static RecordingBehaviour newBehaviour(float interval)
	{
		RecordingBehaviour b = new GameObject("b").AddComponent<RecordingBehaviour>();
		GameMgr.registerGameBehaviour(b, interval);
		return b;
	}

	[Fact]
	public void GameMgrInitsInLevelOrderThenUpdatesAtInterval()
	{
		MyGameMgr mgr = newGameMgr();
		RecordingBehaviour b = newBehaviour(0.5f);
		Engine.Frame();
		Assert.Equal(new[] { "init INIT_LEVEL_CORE", "init ZERO", "init ONE", "init TWO", "init THREE" }, b.calls);
		b.calls.Clear();
		Engine.Frames(30);        // one second at 30 fps: two updates, no game tick outside play
		Assert.Equal(2, b.calls.Count(c => c == "update"));
		Assert.DoesNotContain("tick", b.calls);
		Assert.DoesNotContain("frame", b.calls);

		MyGameMgr.globalState = MyGameMgr.GlobalState.PLAY;
		b.updateFrame = true;
		b.calls.Clear();
		Engine.Frames(30);
		Assert.Equal(30, b.calls.Count(c => c == "frame"));
		Assert.Equal(1, b.calls.Count(c => c == "tick"));
		Assert.Equal(1, MyGameMgr.gameTick);
	}

	[Fact]
	public void GameMgrPausesDropsDestroyedAndForgetsEarlierBoots()
	{
		MyGameMgr mgr = newGameMgr();
		RecordingBehaviour b = newBehaviour(0.1f);
		RecordingBehaviour gone = newBehaviour(0.1f);
		Engine.Frame();
		Object.Destroy(gone.gameObject);
		mgr.pauseGame();
		b.calls.Clear();
		Engine.Frames(10);
		Assert.Empty(b.calls);
		mgr.unpauseGame();
		mgr.notifySaveGame();
		Assert.Equal(new[] { "unpause", "save" }, b.calls);
		Assert.DoesNotContain("unpause", gone.calls);

		// a new start: the earlier boot's behaviours are destroyed and never called again
		Engine.Reset();
		MyGameMgr mgr2 = newGameMgr();
		b.calls.Clear();
		Engine.Frames(10);
		mgr2.notifyLoadGame();
		Assert.Empty(b.calls);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void DataTableOfEveryTypeSurvivesSaveFileRoundTrip()
	{
		FileMgr.initDirectories();
		DataMgr dm = new DataMgr();
		DataTable t = dm.getDataTable("Player", true);
		t.setString("s", "text");
		t.setString("none", null);
		t.setInt("n", 42);
		t.setBool("b", true);
		t.setFloat("f", 0.5f);
		t.setVector3("v", new Vector3(1, 2, 3));
		DataStringList list = new DataStringList();
		list.Add("a"); list.Add("b");
		t.setDataStringList("l", list);
		dm.getDataTable("Temp", true).persistent = false;
		dm.clearNonPersistentData();

		FileWriteStream fs = FileMgr.getSaveGameStream();
		dm.saveToStream(fs);
		fs.close();
		string name = FileMgr.getNewSaveFilename(1) + "_7_3";
		FileMgr.saveMemoryStream(fs.ms, name);

		DataMgr back = new DataMgr();
		FileReadStream rs = FileMgr.getFileReadStream(FileMgr.getNewestSaveGameFilename(1));
		back.loadFromStream(rs);
		rs.close();
		Assert.False(back.hasDataTable("Temp"));
		DataTable r = back.getDataTable("Player", false);
		Assert.Equal("text", r.getString("s"));
		Assert.Null(r.getString("none"));
		Assert.Contains("n=42", r.ToString());
		Assert.Equal(42, r.getInt("n"));
		Assert.True(r.getBool("b"));
		Assert.Equal(0.5f, r.getFloat("f"));
		Assert.Equal(new Vector3(1, 2, 3), r.getVector3("v"));
		Assert.Equal(new[] { "a", "b" }, (DataStringList)r.getHashtable()["l"]);
		Assert.True(r.persistent);
		Assert.Equal("Level 7\nAurora Colony", GameConfig.getSaveDesc(1));
	}

	[Fact]
	public void SlotKeepsTenNewestSavesAndOthersSlotsApart()
	{
		FileMgr.initDirectories();
		Assert.Null(FileMgr.getNewestSaveGameFilename(0));
		Assert.Equal("Empty", GameConfig.getSaveDesc(0));
		string last = null;
		for (int i = 1; i <= 12; i++) {
			last = FileMgr.getNewSaveFilename(0) + "_" + i + "_1";
			FileMgr.saveMemoryStream(new MemoryStream(new byte[] { 1 }), last);
			FileMgr.trimDirectoryFiles(0, GameState.MAX_SAVES_PER_SLOT);
		}
		FileMgr.saveMemoryStream(new MemoryStream(new byte[] { 1 }), FileMgr.getNewSaveFilename(2) + "_1_1");
		Assert.Equal(10, Directory.GetFiles(FileMgr.getSlotDirectory(0)).Length);
		Assert.Equal(last, FileMgr.getNewestSaveGameFilename(0));
		Assert.Equal("Level 12\nIntro", GameConfig.getSaveDesc(0));
		Assert.DoesNotContain(FileMgr.getSaveGameFilenames(0), n => n.Split('_')[2] == "1" || n.Split('_')[2] == "2");
	}

	[Fact]
	public void OptionGameVarIsSavedUnderTheKeyItIsReadFrom()
	{
		GameVarMgr.registerOptionInt("OptionSpeed", new[] { "Slow", "Fast" }, new[] { 1, 2 }, 0);
		GameVarMgr.cycleOptionVar("OptionSpeed");
		GameVarMgr.saveGameVars();
		Engine.Reset();             // a new start reads PlayerPrefs from the file again
		GameVarMgr.registerOptionInt("OptionSpeed", new[] { "Slow", "Fast" }, new[] { 1, 2 }, 0);
		Assert.Equal("Fast", GameVarMgr.getOptionDesc("OptionSpeed"));
		Assert.Equal(2, GameVarMgr.getInt("OptionSpeed"));
	}
}
