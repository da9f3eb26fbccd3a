using System;
using System.IO;
using UnityEngine;
using Xunit;

[CollectionDefinition("World", DisableParallelization = true)]
public class WorldCollection
{
}

// Every test of the world starts from an empty engine with its own data folder.
public abstract class WorldTest : IDisposable
{
	protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

	protected WorldTest()
	{
		EngineLoop.Reset();
		PhotonServer.Reset();
		EngineLoop.SetPersistentDataPath(DataPath);
	}

	protected static void Run(Func<bool> condition, int maxFrames = 3000)
	{
		Assert.True(EngineLoop.RunUntil(condition, GameHost.FrameTime, maxFrames), "condition not reached in time");
	}

	public virtual void Dispose()
	{
		EngineLoop.Reset();
		try {
			Directory.Delete(DataPath, true);
		}
		catch (IOException) {
		}
	}
}
