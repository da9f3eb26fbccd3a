/*
 * Tests the serializer's plain and encrypted files, the migration password hash, object pooling,
 * cached resource loads, WorldManager's scene loading with loading locks, duplicate singletons,
 * the sorting and mesh helpers and the status bar event. The WorldManager tests boot the game
 * first and then load scenes, add and release locks, or force a scene change, checking IsReady and
 * the active scene. SavedSample is the payload the serializer tests write and read back.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// A one-field serializable payload for the save and load round trips.
/// </summary>
[System.Serializable]
public class SavedSample
{
	public string Text;
}

[Collection("World")]
public class FoundationTests : WorldTest
{
	[Fact]
	public void EncryptedFileReadsBackOnItsInstallOnly()
	{
		// A shorter save replaces a longer one whole.
		Serializer.SaveEncrypted("sample.bin", new SavedSample { Text = new string('x', 500) });
		Serializer.SaveEncrypted("sample.bin", new SavedSample { Text = "kept" });
		Assert.Equal("kept", Serializer.LoadEncrypted<SavedSample>("sample.bin").Text);
		// The file is under 500 bytes after the short save, so the longer content was not left at
		// its end.
		Assert.True(new FileInfo(FileTools.GetFullPath("sample.bin")).Length < 500);

		Serializer.Save("plain.bin", new SavedSample { Text = new string('x', 500) });
		Serializer.Save("plain.bin", new SavedSample { Text = "plain" });
		Assert.Equal("plain", Serializer.Load<SavedSample>("plain.bin").Text);
		Assert.True(new FileInfo(FileTools.GetFullPath("plain.bin")).Length < 500);
		// Clear deletes the saved file, so the next Load finds nothing and returns null.
		Serializer.Clear("plain.bin");
		Assert.Null(Serializer.Load<SavedSample>("plain.bin"));

		// Another install (another device id) derives another key: the file does not decrypt and loads as null.
		string other = Path.Combine(DataPath, "other");
		Directory.CreateDirectory(other);
		File.Copy(FileTools.GetFullPath("sample.bin"), Path.Combine(other, "sample.bin"));
		// Points the persistent data folder at the copy, as another install would see it.
		EngineLoop.SetPersistentDataPath(other);
		// Clears the serializer's cached static key object through reflection so the key is
		// derived again for the new data folder.
		typeof(Serializer).GetField("_aesObject", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		Assert.Null(Serializer.LoadEncrypted<SavedSample>("sample.bin"));
	}

	[Fact]
	public void MigrationPasswordHashDependsOnPasswordAndViewId()
	{
		string hash = Rfc2898PasswordEncoder.EncodePassword("secret", "123456789");
		// The same password and view id give the same hash, which decodes to 32 bytes; changing
		// either input changes it.
		Assert.Equal(hash, Rfc2898PasswordEncoder.EncodePassword("secret", "123456789"));
		Assert.Equal(32, System.Convert.FromBase64String(hash).Length);
		Assert.NotEqual(hash, Rfc2898PasswordEncoder.EncodePassword("secret", "987654321"));
		Assert.NotEqual(hash, Rfc2898PasswordEncoder.EncodePassword("other", "123456789"));
	}

	[Fact]
	public void PoolHandsOutInactiveCopiesBeforeItGrows()
	{
		GameObject prefab = EngineLoop.NewPrefab("Bullet", typeof(SortingHelper));
		PoolSystem<SortingHelper> pool = new PoolSystem<SortingHelper>();
		// Fills a pool of two copies under a parent transform.
		pool.GeneratePoolFromPrefab(prefab.GetComponent<SortingHelper>(), 2, new GameObject("Pool").transform);

		SortingHelper first = pool.Get();
		// Pooled copies start inactive and Get does not activate them, so the test activates each
		// one to mark it as in use.
		Assert.False(first.gameObject.activeSelf);
		first.gameObject.SetActive(true);
		SortingHelper second = pool.Get();
		Assert.NotSame(first, second);
		second.gameObject.SetActive(true);
		Assert.Equal(2, pool.GetCount());

		// With both copies active the pool grows to three; the new copy is still inactive, so two
		// count as in use.
		Assert.NotNull(pool.Get());
		Assert.Equal(3, pool.GetCount());
		Assert.Equal(2, pool.GetAllCurrentlyUsed().Count);
	}

	[Fact]
	public void ResourceLoadsAreCached()
	{
		GameObject prefab = EngineLoop.NewPrefab("Enemy");
		EngineLoop.RegisterResource("Prefabs/Enemy", prefab);
		Assert.Same(prefab, ResourceLoader.LoadAsset<GameObject>("Prefabs/Enemy"));
		EngineLoop.RegisterResource("Prefabs/Enemy", EngineLoop.NewPrefab("Other"));
		// A second registration under the same path is not seen: the cached first prefab comes
		// back.
		Assert.Same(prefab, ResourceLoader.LoadAsset<GameObject>("Prefabs/Enemy"));

		GameObject clone = ResourceLoader.LoadAndCloneAsset<GameObject>("Prefabs/Enemy");
		// The clone is a separate, active object.
		Assert.NotSame(prefab, clone);
		Assert.True(clone.activeInHierarchy);
		ResourceLoader.ClearAssets();
		// After ClearAssets the path is read again and returns the newer registration.
		Assert.NotSame(prefab, ResourceLoader.LoadAsset<GameObject>("Prefabs/Enemy"));
	}

	[Fact]
	public void SceneChangeWaitsForEveryLoadingLock()
	{
		GameHost.Boot();
		RegisterHomeScene();
		WorldManager world = WorldManager.GetInstance;
		Assert.True(world.IsReady);

		WorldManager.LoadLevel(HomeSceneName);
		Run(() => SceneManager.GetActiveScene().name == HomeSceneName);
		// The home scene is active but one loading lock is held, so the world is not ready until
		// it is released.
		Assert.Equal(1, world.LoadingLockCount);
		Assert.False(world.IsReady);
		Run(() => world.IsReady);
		// The singleton outlives the scene change.
		Assert.Same(world, WorldManager.GetInstance);
	}

	[Fact]
	public void ReleasedLockLetsWaitingLoadGoOnAndForcedLoadDropsLocks()
	{
		GameHost.Boot();
		WorldManager world = WorldManager.GetInstance;
		GameObject holder = new GameObject("Holder");
		LoadingLockHolder owner = holder.AddComponent<LoadingLockHolder>();
		// The holder keeps its lock far longer than the test runs, so only the explicit release
		// ends it.
		owner.HoldSeconds = 1000f;
		EngineLoop.RegisterScene("Next", () => { });

		WorldManager.LoadLevel("Next");
		EngineLoop.RunFrames(30, GameHost.FrameTime);
		// Thirty frames later the load is still waiting on the lock and the first scene is still
		// active.
		Assert.Equal(ResetSceneController.FirstSceneName, SceneManager.GetActiveScene().name);

		world.ReleaseLoadingLock(owner);
		Run(() => SceneManager.GetActiveScene().name == "Next" && world.IsReady);

		// Forced while a lock wait runs: not ready again before the first scene is in.
		world.AddLoadingLock(world);
		// A lock is added and a scene change simulated, so a lock wait is running when the game is
		// reset.
		world.SimulateSceneChange();
		ResetSceneController.ResetGame();
		Run(() => world.IsReady);
		Assert.Equal(ResetSceneController.FirstSceneName, SceneManager.GetActiveScene().name);
		// The forced reset dropped every lock, including the one just added.
		Assert.Equal(0, world.LoadingLockCount);
	}

	[Fact]
	public void SecondSingletonIsMarkedAndDestroyed()
	{
		WorldManager first = WorldManager.GetInstance;
		WorldManager second = new GameObject("Duplicate").AddComponent<WorldManager>();
		// The duplicate marks itself and is destroyed at once; a destroyed Unity object compares
		// equal to null.
		Assert.True(second.IsMarkedForDestroy);
		Assert.True(second == null);
		Assert.Same(first, WorldManager.GetInstance);
		Assert.False(first.IsMarkedForDestroy);
	}

	[Fact]
	public void LoadWhileNotReadyIsRejected()
	{
		GameHost.Boot();
		// Forced not ready, the load request is refused and the refusal is logged.
		WorldManager.GetInstance.ForceNotReady();
		WorldManager.LoadLevel(HomeSceneName);
		EngineLoop.RunFrames(30, GameHost.FrameTime);
		Assert.Equal(ResetSceneController.FirstSceneName, SceneManager.GetActiveScene().name);
		Assert.Contains(Debug.Logs, l => l.Contains("WorldManager is not ready"));
	}

	[Fact]
	public void SimulatedSceneChangeWaitsForNewLocks()
	{
		GameHost.Boot();
		WorldManager world = WorldManager.GetInstance;
		world.AddLoadingLock(world);
		world.SimulateSceneChange();
		EngineLoop.RunFrames(5, GameHost.FrameTime);
		// The new lock holds the simulated change, so five frames do not make the world ready.
		Assert.False(world.IsReady);
		world.ReleaseLoadingLock(world);
		Run(() => world.IsReady);
	}

	[Fact]
	public void SortingAndMeshHelpersApplyTheirSettings()
	{
		GameObject go = new GameObject("Sprite");
		Renderer renderer = go.AddComponent<Renderer>();
		SortingHelper sorting = go.AddComponent<SortingHelper>();
		sorting.sortingLayerName = "UI";
		sorting.sortingOrder = 5;
		// With doUpdate off the helper applies its layer and order once and then disables itself.
		sorting.doUpdate = false;
		EngineLoop.Step(GameHost.FrameTime);
		Assert.Equal("UI", renderer.sortingLayerName);
		Assert.Equal(5, renderer.sortingOrder);
		Assert.False(sorting.enabled);

		GameObject meshObject = new GameObject("Mesh");
		// Kept inactive while the fields are set so the materials are applied on activation.
		meshObject.SetActive(false);
		SetMeshMaterials setter = meshObject.AddComponent<SetMeshMaterials>();
		setter.TheMesh = new Mesh();
		setter.Materials = new System.Collections.Generic.List<Material> { new Material(), new Material() };
		meshObject.SetActive(true);
		// Both materials reach the renderer.
		Assert.Equal(2, meshObject.GetComponent<CanvasRenderer>().materialCount);
	}

	[Fact]
	public void StatusBarVisibilityIsAnnounced()
	{
		int calls = 0;
		System.Action onChange = () => calls++;
		StatusBarManager.OnStatusBarVisibilityChange += onChange;
		StatusBarManager.Show(true);
		// Unsubscribed before the checks so the static event keeps no handler from this test; one
		// call shows Show announced the change once.
		StatusBarManager.OnStatusBarVisibilityChange -= onChange;
		Assert.True(StatusBarManager.IsVisible);
		Assert.Equal(1, calls);
	}
}
