/*
 * Test base: every test starts the engine stand-in afresh with its own temporary persistent-data folder
 * (PlayerPrefs and saves), and tests never run in parallel (the engine is one static world).
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

[CollectionDefinition("Engine", DisableParallelization = true)]
public class EngineCollection { }

public abstract class GameTest : IDisposable
{
	protected readonly string dataDir;

	protected GameTest()
	{
		dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dataDir);
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataDir);
		Engine.Reset();
	}

	public void Dispose()
	{
		Engine.Reset();
		try { Directory.Delete(dataDir, true); } catch (IOException) { }
	}
}
