/*
 * Drives every registered GameBehaviour. Behaviours register themselves (static, so it works
 * before the manager wakes) and drop out when destroyed or unregistered. Each frame, while
 * updates run: every behaviour not yet initialised gets onGameInit for each InitLevel in order
 * (all of them level by level, so a later level can rely on the earlier ones of its neighbours);
 * then, unless the game is paused, onFrame for those with updateFrame, onUpdate once their
 * interval has passed, and onGameTick on each tick of the game clock (while paused only the event
 * log's onUpdate, so a message raised on a paused screen shows there). Save, load, scene change and
 * unpause are passed on as onGameSave / onGameLoad / onSceneChange / onGameUnpause; Persister
 * objects get PreLoadGame/PostLoadGame after every scene load and load, PreSaveGameLate after
 * the save callbacks. Also holds the device generation and the graphics quality levels.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameMgr : MonoBehaviour
{
	public static GameMgr instance;

	public static int DEVICE_GEN1 = 1;
	public static int DEVICE_GEN2 = 2;
	public static int DEVICE_GEN3 = 3;
	public static int DEVICE_GEN4 = 4;
	public static int DEVICE_GEN5 = 5;
	public static int DEVICE_GEN = 5;
	public static int TEGRA_LEVEL = 0;

	public static int STANDARD_QUALITY = 0;
	public static int HIGH_QUALITY = 1;
	public static int SUPERIOR_QUALITY = 2;

	public static float DEFAULT_UPDATE_INTERVAL = 0.5f;
	public static float GAME_TICK_INTERVAL = 1.0f;

	protected class Registration
	{
		public GameBehaviour gb;
		public float interval;
		public float timeNextUpdate;
		public bool initDone;
	}

	protected static List<Registration> listRegistered = new List<Registration>();
	protected static bool runUpdate = true;

	protected bool paused;
	protected float timeUnpause;
	protected float timeNextTick;

	protected virtual void Awake()
	{
		instance = this;
		runUpdate = true;
		unregisterGameBehaviour(null);
	}

	// The host is not a Tegra device; it counts as a current-generation device.
	public static void detectDeviceGen()
	{
		DEVICE_GEN = DEVICE_GEN5;
		TEGRA_LEVEL = 0;
	}

	public static int getDefaultGraphicsQuality()
	{
		if (TEGRA_LEVEL >= 5)
		{
			return SUPERIOR_QUALITY;
		}
		if (TEGRA_LEVEL == 4)
		{
			return HIGH_QUALITY;
		}
		return STANDARD_QUALITY;
	}

	public static void registerGameBehaviour(GameBehaviour gb)
	{
		registerGameBehaviour(gb, DEFAULT_UPDATE_INTERVAL);
	}

	public static void registerGameBehaviour(GameBehaviour gb, float tickInterval)
	{
		Registration r = null;
		foreach (Registration x in listRegistered)
		{
			if (x.gb == gb)
			{
				r = x;
				break;
			}
		}
		if (r == null)
		{
			r = new Registration();
			r.gb = gb;
			listRegistered.Add(r);
		}
		r.interval = tickInterval;
		r.timeNextUpdate = Time.time + tickInterval;
	}

	// a destroyed behaviour compares equal to null: unregistering null drops every destroyed one
	public static void unregisterGameBehaviour(GameBehaviour gb)
	{
		for (int i = listRegistered.Count - 1; i >= 0; i--)
		{
			if (listRegistered[i].gb == gb)
			{
				listRegistered.RemoveAt(i);
			}
		}
	}

	public static void setRunUpdate(bool run)
	{
		runUpdate = run;
	}

	public static GameBehaviourPersistent findPersistentById(string id)
	{
		foreach (Registration r in listRegistered)
		{
			GameBehaviourPersistent gbp = r.gb as GameBehaviourPersistent;
			if (gbp != null && gbp.ID == id)
			{
				return gbp;
			}
		}
		return null;
	}

	protected virtual void Update()
	{
		if (!runUpdate)
		{
			return;
		}
		unregisterGameBehaviour(null);
		initNewBehaviours();

		if (paused)
		{
			// messages raised on a paused screen (inventory, map) show there
			if (GameEventLog.instance != null)
			{
				GameEventLog.instance.onUpdate();
			}
			return;
		}
		foreach (Registration r in listRegistered.ToArray())
		{
			if (!r.initDone || r.gb == null)
			{
				continue;
			}
			if (r.gb.updateFrame)
			{
				r.gb.onFrame();
			}
			if (Time.time >= r.timeNextUpdate && r.gb != null)
			{
				r.timeNextUpdate = Time.time + r.interval;
				r.gb.onUpdate();
			}
		}

		if (Time.time >= timeNextTick && isGameClockRunning())
		{
			timeNextTick = Time.time + GAME_TICK_INTERVAL;
			onGameClockTick();
			foreach (Registration r in listRegistered.ToArray())
			{
				if (r.initDone && r.gb != null)
				{
					r.gb.onGameTick();
				}
			}
		}
	}

	protected void initNewBehaviours()
	{
		List<Registration> listNew = new List<Registration>();
		foreach (Registration r in listRegistered)
		{
			if (!r.initDone)
			{
				listNew.Add(r);
			}
		}
		if (listNew.Count == 0)
		{
			return;
		}
		foreach (Registration r in listNew)
		{
			r.initDone = true;
		}
		for (GameBehaviour.InitLevel level = GameBehaviour.InitLevel.INIT_LEVEL_CORE; level <= GameBehaviour.InitLevel.THREE; level++)
		{
			foreach (Registration r in listNew)
			{
				if (r.gb != null)
				{
					r.gb.onGameInit(level);
				}
			}
		}
	}

	protected virtual bool isGameClockRunning()
	{
		return true;
	}

	protected virtual void onGameClockTick()
	{
	}

	protected static void sendToPersisters(string msg)
	{
		foreach (Persister p in FindObjectsOfType(typeof(Persister)))
		{
			p.SendMessage(msg, SendMessageOptions.DontRequireReceiver);
		}
	}

	protected virtual void OnLevelWasLoaded()
	{
		sendToPersisters("PreLoadGame");
		sendToPersisters("PostLoadGame");
	}

	public void notifySaveGame()
	{
		foreach (Registration r in listRegistered.ToArray())
		{
			if (r.initDone && r.gb != null)
			{
				r.gb.onGameSave();
			}
		}
		sendToPersisters("PreSaveGameLate");
	}

	public void notifyLoadGame()
	{
		sendToPersisters("PreLoadGame");
		foreach (Registration r in listRegistered.ToArray())
		{
			if (r.initDone && r.gb != null)
			{
				r.gb.onGameLoad();
			}
		}
		sendToPersisters("PostLoadGame");
	}

	public void notifyChangeScene()
	{
		foreach (Registration r in listRegistered.ToArray())
		{
			if (r.initDone && r.gb != null)
			{
				r.gb.onSceneChange();
			}
		}
	}

	public void pauseGame()
	{
		paused = true;
		Time.timeScale = 0;
	}

	public void unpauseGame()
	{
		paused = false;
		Time.timeScale = 1;
		timeUnpause = Time.realtimeSinceStartup;
		foreach (Registration r in listRegistered.ToArray())
		{
			if (r.initDone && r.gb != null)
			{
				r.gb.onGameUnpause();
			}
		}
	}

	public bool isGamePaused()
	{
		return paused;
	}
}
