/*
 * Tests asset-bundle download and loading against a local game server, the debug menu's panels,
 * crash-reporting setup and the debug map test scene. ServeBundleFiles writes bundle files and
 * their manifest into the server's folder. ServeBundles also downloads the manifest and waits for
 * the bundle manager to be ready. StartServer publishes the server's address through an
 * environment variable; Dispose stops the server, clears that variable and sets resource fallback
 * back to true, since a test turns it off. The debug map tests open the scene through
 * OpenDebugMapTest, which loads the master tables first, then drive it with Tap and Press, each
 * followed by one frame step.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[Collection("World")]
public class DebugAndBundleTests : WorldTest
{
	// Frames to allow for a round trip to the local server: the frames themselves take no time.
	const int Network = 30000;
	/// <summary>
	/// Stays null until StartServer runs; Dispose relies on that to skip stopping a server no test
	/// started.
	/// </summary>
	GameServer server;

	// Serves the given bundle files ("name" -> lines) under assetbundles/android/, the manifest among them.
	void ServeBundleFiles(params string[] files)
	{
		StartServer();
		string folder = Path.Combine(server.BundleFolder, "android");
		Directory.CreateDirectory(folder);
		// Arguments come in name and content pairs, so the loop steps by two and expects an even
		// count.
		for (int i = 0; i < files.Length; i += 2) {
			// Each name gets the .u3d extension: ("ui_icons", "UI/Icons/star") writes
			// android/ui_icons.u3d holding one line. The file named "android" is the manifest,
			// where each line lists a bundle and, after the colon, its dependencies.
			File.WriteAllText(Path.Combine(folder, files[i] + ".u3d"), files[i + 1]);
		}
	}

	void ServeBundles(params string[] files)
	{
		ServeBundleFiles(files);
		// The tests that call this start with the manifest already known, so their loads go
		// straight to the bundles.
		AssetBundleDownloader.GetInstance.DownloadManifest();
		Run(() => AssetBundleManager.IsReady, Network);
	}

	void StartServer()
	{
		server = new GameServer { BundleFolder = Path.Combine(DataPath, "server") };
		// The value Start returns is stored as the server address, so code under test that reads
		// GAME_SERVER_URL reaches this server.
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Start());
	}

	public override void Dispose()
	{
		// Set back on every test so a test that turned fallback off leaves the other tests in the
		// collection with fallback on.
		AssetBundleSettings.FallbackOnResources = true;
		if (server != null) {
			server.Stop();
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
		}
		base.Dispose();
	}

	[Fact]
	public void AssetBundleSceneDownloadsTheBundlesThenGoesToTheMainScene()
	{
		// Only the files are served; the manifest download is left to the bundle scene itself.
		// ui_icons depends on static_common here.
		ServeBundleFiles("android", "ui_icons: static_common\nstatic_common:", "ui_icons", "UI/Icons/star", "static_common", "Fonts/main");
		DebugHost.RegisterScenes();
		EngineLoop.RegisterScene(StartSceneController.MainSceneName, () => new GameObject("Main"));
		SceneManager.LoadScene(AssetBundleSceneController.SceneName);
		// The bundle scene hands over to the main scene only after its work is done, so frames run
		// until that scene is active.
		Run(() => SceneManager.GetActiveScene().name == StartSceneController.MainSceneName, Network);

		// After the scene change only static_common is still loaded, while ui_icons was downloaded
		// to disk, as the next line checks.
		Assert.Equal("static_common", Assert.Single(AssetBundleManager.GetAllLoadedBundleContainers()).Bundle.name);
		Assert.True(File.Exists(Path.Combine(DataPath, "AssetBundles", "ui_icons")));
		Assert.True(AssetBundleManager.IsReady);
	}

	[Fact]
	public void BundleLoadsWithItsDependencyAndOnlyTheStaticOneOutlivesUnload()
	{
		ServeBundles("android", "ui_icons: static_common\nstatic_common:",
			"ui_icons", "UI/Icons/star", "static_common", "Fonts/main");
		// Asking for the asset loads ui_icons, which holds it, and static_common, which the
		// manifest lists as its dependency.
		AssetBundleLoadAssetOperation<Texture> operation = AssetLoader.LoadAssetAsync<Texture>("UI/Icons/star");
		Run(() => !operation.keepWaiting, Network);

		Assert.Equal("star", operation.GetAsset<Texture>().name);
		string error;
		Assert.True(AssetBundleManager.IsAssetBundleLoaded("static_common", out error, false));
		// Afterwards ui_icons is gone and static_common is the single loaded container.
		AssetBundleManager.UnloadNonStaticBundles();
		Assert.False(AssetBundleManager.IsAssetBundleLoaded("ui_icons", out error, false));
		Assert.Equal("static_common", Assert.Single(AssetBundleManager.GetAllLoadedBundleContainers()).Bundle.name);
	}

	[Fact]
	public void BundleWithMissingDependencyIsNotLoaded()
	{
		// static_gone has no file on the server, so fetching the dependency fails with a 404, and
		// the error is logged under the bundle and asset that asked for it.
		ServeBundles("android", "ui_icons: static_gone", "ui_icons", "UI/Icons/star");
		AssetBundleLoadAssetOperation<Texture> operation = AssetLoader.LoadAssetAsync<Texture>("UI/Icons/star");
		Run(() => !operation.keepWaiting, Network);

		Assert.Null(operation.GetAsset<Texture>());
		Assert.Contains("[Error] Failed to load ui_icons : UI/Icons/star : 404 Not Found", Debug.Logs);
		string error;
		// The bundle whose dependency failed is not kept loaded either.
		Assert.False(AssetBundleManager.IsAssetBundleLoaded("ui_icons", out error, true));
	}

	[Fact]
	public void AssetMissingFromItsBundleComesFromResourcesOrEndsNull()
	{
		// ui_icons holds only star, so moon cannot come from any bundle.
		ServeBundles("android", "ui_icons:", "ui_icons", "UI/Icons/star");
		// With fallback on, the missing asset is read from Resources and the load succeeds.
		AssetBundleLoadAssetOperation<Texture> fallback = AssetLoader.LoadAssetAsync<Texture>("UI/Icons/moon");
		Run(() => !fallback.keepWaiting, Network);
		// The same request with fallback off ends with a null asset; Dispose turns fallback back
		// on.
		AssetBundleSettings.FallbackOnResources = false;
		AssetBundleLoadAssetOperation<Texture> missing = AssetLoader.LoadAssetAsync<Texture>("UI/Icons/moon");
		Run(() => !missing.keepWaiting, Network);

		Assert.Equal("moon", fallback.GetAsset<Texture>().name);
		Assert.Null(missing.GetAsset<Texture>());
	}

	[Fact]
	public void DuplicateBundleIsRefused()
	{
		ServeBundles("android", "ui_icons:", "ui_icons", "UI/Icons/star");
		// The first load goes through the manager, and the test waits until the bundle is reported
		// loaded.
		AssetBundleManager.LoadAssetBundle("ui_icons");
		string error;
		Run(() => AssetBundleManager.IsAssetBundleLoaded("ui_icons", out error, true), Network);
		AssetBundle first = AssetBundleManager.GetAllLoadedBundleContainers()[0].Bundle;

		// Downloading the same bundle again ends with an error recorded for it rather than a
		// second container.
		AssetBundleDownloader.GetInstance.DownloadAndLoadAssetBundle("ui_icons", true);
		Run(() => AssetBundleDownloader.GetInstance.HasErrorForBundle("ui_icons", out error), Network);
		// Adding the already loaded bundle object directly is refused with a logged error, leaving
		// one container that still holds the first bundle.
		AssetBundleManager.AddAssetBundle(first);

		Assert.Same(first, Assert.Single(AssetBundleManager.GetAllLoadedBundleContainers()).Bundle);
		Assert.Contains(Debug.Logs, line => line.StartsWith("[Error] Trying to add an already loaded bundle"));
	}

	[Fact]
	public void DebugMenuDrawsAndUpdatesTheChosenPanel()
	{
		GUILayout.Clear();
		// Two live textures, 256x256 and 16x16, for the texture panels to count.
		new Texture2D(256, 256) { name = "big" };
		new Texture2D(16, 16) { name = "small" };
		new GameObject("DebugMenu", typeof(DebugMenu), typeof(GeneralInfosWatcher), typeof(TextureInfosWatcher)).GetComponent<DebugMenu>();
		EngineLoop.Step(GameHost.FrameTime);
		// Nothing is drawn until the DEBUG toggle is on.
		Assert.Empty(GUILayout.Labels);

		GUILayout.SetToggle("DEBUG", true);
		GUILayout.SetButton("GENERAL", true);
		EngineLoop.RunFrames(2, GameHost.FrameTime);
		// The 256 KB and 1 KB shown for each texture on the texture panel add up to this 257 KB
		// total.
		Assert.Contains("TextureMemory : 257.00 KB", GUILayout.Labels);
		// The general panel shows only totals, not a line for each texture.
		Assert.DoesNotContain("big : 256.00 KB", GUILayout.Labels);

		GUILayout.SetButton("GENERAL", false);
		GUILayout.SetButton("LOADED TEXTURES", true);
		EngineLoop.RunFrames(2, GameHost.FrameTime);
		// Labels are cleared and one more frame is run, so the check sees only what a single frame
		// drew.
		GUILayout.Labels.Clear();
		EngineLoop.Step(GameHost.FrameTime);

		Assert.Equal(new[] { "big : 256.00 KB", "small : 1.00 KB" }, GUILayout.Labels);
	}

	[Fact]
	public void GeneralPanelReadsTwentyFramesASecond()
	{
		new GameObject("DebugMenu", typeof(DebugMenu), typeof(GeneralInfosWatcher));
		GUILayout.SetToggle("DEBUG", true);
		GUILayout.SetButton("GENERAL", true);
		// Twenty frames of 0.05 s add up to one second, so the panel should read 20 frames a
		// second.
		EngineLoop.RunFrames(20, 0.05f);
		GUILayout.Labels.Clear();
		EngineLoop.Step(0.05f);

		Assert.Contains("FPS : <color=yellow>20</color>", GUILayout.Labels);
	}

	/// <summary>
	/// Builds a prefab with both components, fills the manager's keys and switches, clears the
	/// static recorded state and returns a copy of the prefab. The development key is the one
	/// given; the release key is fixed.
	/// </summary>
	static SmartBeatManager NewSmartBeatManager(string devKey, bool logRedirect = false)
	{
		GameObject prefab = EngineLoop.NewPrefab("SmartBeat", typeof(SmartBeat.SmartBeatBehaviour), typeof(SmartBeatManager));
		SmartBeatManager manager = prefab.GetComponent<SmartBeatManager>();
		manager._sb_behaviour = prefab.GetComponent<SmartBeat.SmartBeatBehaviour>();
		manager._sb_data = new SmartBeatManager.tSmartBeatkey { Dev_AndroidApiKey = devKey, Rel_AndroidApiKey = "release-key" };
		manager._sb_param = new SmartBeat.SmartBeatBehaviour.tSmartBeatParameter { Log = true, ScreenShot = true, LogRedirect = logRedirect };
		// Clears whatever an earlier test recorded in the static crash-reporting state before this
		// manager starts.
		SmartBeat.SmartBeat.Reset();
		return Object.Instantiate(prefab).GetComponent<SmartBeatManager>();
	}

	[Fact]
	public void CrashReportingStartsWithTheEnvironmentKeyAndRecordsUserAndBattle()
	{
		SmartBeatManager manager = NewSmartBeatManager("dev-key", true);
		// One frame lets the copied manager start and initialise with its key before the user and
		// battle values are set.
		EngineLoop.Step(GameHost.FrameTime);
		manager.SetUserID("U100");
		manager.SetBattleMap("Map_Forest_1");
		manager.SetQuestID(7);

		Assert.Equal("dev-key", SmartBeat.SmartBeat.ApiKey);
		// The switches follow the parameters: screenshot and log are on, and LogRedirect adds the
		// logredirect:Unity entry.
		Assert.Equal(new[] { "screenshot", "log", "logredirect:Unity" }, SmartBeat.SmartBeat.Switches);
		Assert.Equal("U100", SmartBeat.SmartBeat.UserId);
		Assert.Equal("Map_Forest_1", SmartBeat.SmartBeat.ExtraData["last_battle_map"]);
		Assert.Equal("0", SmartBeat.SmartBeat.ExtraData["last_quest_id"]);
	}

	[Fact]
	public void EmptyKeyLeavesCrashReportingUninitialised()
	{
		// An empty development key stops initialisation; the later SetUserID call leaves it
		// uninitialised and an error is logged.
		NewSmartBeatManager("").SetUserID("U100");

		Assert.False(SmartBeat.SmartBeat.IsInitialized);
		Assert.Contains("[Error] SmartBeat API key Not Found ", Debug.Logs);
	}

	// The debug map test scene on the server's master data (cards 1 to 3, maps of the map groups).
	void OpenDebugMapTest()
	{
		StartServer();
		// The master version is set to the server's so UpdateTables fetches that version's tables.
		WebModelData.GetInstance.CurrentVersionInfo.master_version = server.MasterVersion;
		ApiManager.GetInstance.StartCoroutine(WebModelData.GetInstance.MasterData.UpdateTables());
		// Frames run until the two tables the scene reads, map groups and cards, are loaded.
		Run(() => WebModelData.GetInstance.MasterData.MapGroups.IsLoaded && WebModelData.GetInstance.MasterData.Cards.IsLoaded, Network);
		DebugHost.RegisterScenes();
		// The battle scene is registered here so the Go button has a scene to load.
		EngineLoop.RegisterScene(BattleMapOverrider.BattleSceneName, BattleHost.BuildScene);
		UnityEngine.SceneManagement.SceneManager.LoadScene(DebugHost.SceneName);
		// One frame builds the debug scene's objects before the test looks them up.
		EngineLoop.Step(GameHost.FrameTime);
	}

	/// <summary>
	/// Taps each named entry and then runs one frame, so the screen reflects all the taps.
	/// </summary>
	static void Tap(params string[] entries)
	{
		foreach (string entry in entries) {
			DebugHost.TapEntry(entry);
		}
		EngineLoop.Step(GameHost.FrameTime);
	}

	static void Press(string button)
	{
		DebugHost.TapButton(button);
		EngineLoop.Step(GameHost.FrameTime);
	}

	/// <summary>
	/// Turns a card id into the label its entry shows, looked up in the loaded card table.
	/// </summary>
	static string Card(int id)
	{
		return DebugMapSelection_PlayerDeck.GetName(WebModelData.GetInstance.MasterData.Cards.Cards.Find(x => x.card_id == id));
	}

	[Fact]
	public void DebugMapTestLaunchesTheBattleOnThePicks()
	{
		OpenDebugMapTest();
		Button go = GameObject.Find("Go").GetComponent<Button>();
		// Two maps are picked; ChangeSelection then moves on to the player deck, and the second
		// ChangeSelection moves on to the supports.
		Tap("Map_Forest_2", "Map_Castle_1");
		Press("ChangeSelection");
		Tap(Card(1));
		// One player card is not enough to start, so Go stays disabled.
		Assert.False(go.enabled);

		Tap(Card(3));
		Press("ChangeSelection");
		Tap(Card(2));
		Assert.True(go.enabled);
		// A quest is set before launch; the assertion below shows that launching clears it.
		WebModelData.GetInstance.CurrentQuestModel.SelectedQuest = new Models.MasterData_Quest();
		DebugHost.TapButton("Go");
		// Frames run until the debug scene's camera is gone, meaning the battle scene has replaced
		// it.
		Run(() => GameObject.Find("Camera") == null);

		Assert.Null(GameObject.Find("Canvas"));
		Assert.Equal("BattleScene", GameObject.Find("BattleCamera").scene.name);
		Assert.Equal(new[] { "Map_Forest_2", "Map_Castle_1" }, Object.FindObjectOfType<BattleMapOverrider>().BattleMapNames);
		Models.CurrentQuestModel quest = WebModelData.GetInstance.CurrentQuestModel;
		Assert.Null(quest.SelectedQuest);
		// Cards 1 and 3 went to the player deck in tap order, and card 2 became the single
		// support.
		Assert.Equal(new[] { 1, 3 }, quest.CurrentDeck.PlayerOwner.characters.ConvertAll(x => x.card_id));
		Assert.Equal(2, Assert.Single(quest.SelectedSupports).characters[0].card_id);
	}

	[Fact]
	public void ThirdPlayerCardIsBlocked()
	{
		OpenDebugMapTest();
		Press("ChangeSelection");
		// Two player cards are picked, which fills the player deck.
		Tap(Card(1), Card(2));

		// Every entry still in the Usable list shows its Block image, so none can be added as a
		// third card.
		Assert.All(Object.FindObjectsOfType<DebugMapTestEntry>(), entry =>
			Assert.True(entry.transform.parent.name != "Usable" || entry.transform.Find("Block").GetComponent<Image>().enabled));
		Assert.Equal(new[] { 1, 2 }, Object.FindObjectOfType<PlayerDeckOverrider>().DeckEntries);
	}
}
