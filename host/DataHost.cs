// The boot's data part: the game server stand-in, then the player's part while the start scene checks the version,
// brings the master tables up to date (downloaded, or read from the cache when they are of the current version),
// asks for the agreement and logs in: taps on what it shows, until the main scene is up.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class DataHost
{
	public static GameServer Server { get; private set; }

	// Starts the game server stand-in on a free loopback port, unless GAME_SERVER_URL names one.
	public static void StartServer()
	{
		if (Environment.GetEnvironmentVariable("GAME_SERVER_URL") == null) {
			Server = new GameServer();
			Server.UseStoreFile(Path.Combine(Application.persistentDataPath, "GameServer", "users.json"));
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", Server.Start());
		}
	}

	public static void Boot()
	{
		StartServer();
		int downloads = Downloads();
		Play(() => SceneManager.GetActiveScene().name == MenuTutorialHost.MainSceneName && WorldManager.GetInstance.IsReady, "boot and log in");
		WebModelData data = WebModelData.GetInstance;
		Debug.Log("Host: master data version " + data.MasterData.MasterVersion + ", " + data.MasterData.Tables.FindAll(t => t.IsLoaded).Count
			+ " tables loaded, " + (Server == null ? "?" : (Downloads() - downloads).ToString()) + " downloaded");
		Debug.Log("Host: logged in as " + data.UserInfos.nickname + " (" + data.UserInfos.view_id + "), tutorial step " + data.UserInfos.tutorial);
	}

	static int Downloads()
	{
		return Server == null ? 0 : Server.Requests.FindAll(x => x.StartsWith("master/")).Count;
	}

	// Steps frames until the condition holds, as a player: agreeing to the terms when asked, tapping OK on a message.
	public static void Play(Func<bool> until, string what)
	{
		GameHost.Run(() => {
			if (until()) {
				return true;
			}
			DialogAgreementController agreement = UnityEngine.Object.FindObjectOfType<DialogAgreementController>();
			if (agreement != null && agreement.IsOpen) {
				Debug.Log("Host: agreement \"" + agreement.TitleText.text + "\", tapping " + agreement.YESText.text);
				EngineLoop.Tap(agreement.YESButton.gameObject);
			}
			else if (DialogManager.HasInstance() && DialogManager.GetInstance.OKController.IsOpen) {
				Debug.Log("Host: dialog \"" + DialogManager.GetInstance.OKController.ContentText.text + "\", tapping OK");
				EngineLoop.Tap(DialogManager.GetInstance.OKController.Button.gameObject);
			}
			return false;
		}, what);
	}
}
