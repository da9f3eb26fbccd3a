// The boot's data part: the game server stand-in, the version check, the master tables (downloaded, or read from
// the cache when they are of the current version) and the login.
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public static class DataHost
{
	public static GameServer Server { get; private set; }

	public static void Boot()
	{
		if (Environment.GetEnvironmentVariable("GAME_SERVER_URL") == null) {
			Server = new GameServer();
			Server.UseStoreFile(Path.Combine(Application.persistentDataPath, "GameServer", "users.json"));
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", Server.Start());
		}
		WebModelData data = WebModelData.GetInstance;
		WWW versionCheck = new WWW(GameConfig.APIURL + "version");
		GameHost.Run(() => versionCheck.isDone, "check the version");
		data.CurrentVersionInfo.LoadData(HTTP.JsonSerializer.Decode<Hashtable>(versionCheck.text));

		int downloads = Server == null ? 0 : Server.Requests.Count;
		bool updated = false;
		ApiManager.GetInstance.StartCoroutine(GameHost.Then(data.MasterData.UpdateTables(), () => updated = true));
		GameHost.Run(() => updated, "load the master data");
		Debug.Log("Host: master data version " + data.MasterData.MasterVersion + ", " + data.MasterData.Tables.FindAll(t => t.IsLoaded).Count
			+ " tables loaded, " + (Server == null ? "?" : (Server.Requests.Count - downloads - 1).ToString()) + " downloaded");

		ApiManager.GetInstance.Login();
		GameHost.Run(() => !string.IsNullOrEmpty(data.UserInfos.view_id), "log in");
		Debug.Log("Host: logged in as " + data.UserInfos.nickname + " (" + data.UserInfos.view_id + "), tutorial step " + data.UserInfos.tutorial);
	}

}
