// Stands in for the game server's storage: the users kept in a file between runs, and the quest a user can take up again.
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public partial class GameServer
{
	public const int ErrorQuestUUIDInvalid = 203;

	string storeFile;

	/// <summary>Keeps the users in this file from now on, starting from those it holds.</summary>
	public void UseStoreFile(string path)
	{
		lock (this)
		{
			storeFile = path;
			if (!File.Exists(path)) { return; }
			JObject store = JObject.Parse(File.ReadAllText(path));
			foreach (JProperty device in ((JObject)store["users"]).Properties()) { usersByDevice[device.Name] = (JObject)device.Value; }
			lastViewID = (int)store["last_view_id"];
		}
	}

	void SaveStore()
	{
		if (storeFile == null) { return; }
		var users = new JObject();
		foreach (var device in usersByDevice) { users[device.Key] = device.Value; }
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(storeFile)));
		File.WriteAllText(storeFile, new JObject { ["users"] = users, ["last_view_id"] = lastViewID }.ToString(Formatting.None));
	}

	/// <summary>Only the quest the user started last can be taken up again.</summary>
	int ResumeQuest(JObject user, JObject data, JObject result)
	{
		string questUUID = (string)data["quest_uuid"];
		if (string.IsNullOrEmpty(questUUID) || questUUID != (string)user["quest_uuid"]) { return ErrorQuestUUIDInvalid; }
		result["quest_uuid"] = questUUID;
		return NoError;
	}
}
