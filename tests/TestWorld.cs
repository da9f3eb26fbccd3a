using System;
using System.IO;
using Newtonsoft.Json.Linq;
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
		AssetBundleManager.Reset();
		ResourceLoader.ClearAssets();
		EngineLoop.SetPersistentDataPath(DataPath);
	}

	protected const string HomeSceneName = "HomeScene";

	// A scene whose loader holds a loading lock for a while, as a scene's loader would while it prepares.
	protected static void RegisterHomeScene()
	{
		EngineLoop.RegisterScene(HomeSceneName, () => new GameObject("Loader").AddComponent<LoadingLockHolder>());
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

// A world test with the game server stand-in on a free loopback port, where GameConfig points.
public abstract class ServerTest : WorldTest
{
	protected readonly GameServer server = new GameServer();

	protected ServerTest()
	{
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Start());
	}

	// The server's copy of the logged-in player's data.
	protected JObject ServerUser
	{
		get { return server.GetUser(WebModelData.GetInstance.UserAccount.uuid); }
	}

	// A new player's first boot into the main scene; then the server changes the player's data and the game
	// restarts, logging in again.
	protected void BootAndRestart(Action<JObject> setUp)
	{
		GameHost.Boot();
		DataHost.Boot();
		setUp(ServerUser);
		EngineLoop.Reset();
		GameHost.Boot();
		DataHost.Boot();
	}

	public override void Dispose()
	{
		server.Stop();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
		base.Dispose();
	}
}

public class LoadingLockHolder : MonoBehaviour
{
	public float HoldSeconds = 1f;

	void Awake()
	{
		WorldManager.GetInstance.AddLoadingLock(this);
	}

	System.Collections.IEnumerator Start()
	{
		yield return new WaitForSeconds(HoldSeconds);
		WorldManager.GetInstance.ReleaseLoadingLock(this);
	}
}
