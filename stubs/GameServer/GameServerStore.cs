// Stands in for the game server's storage: the users kept in a file between runs, the quest a user can take up again, and its end.
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public partial class GameServer
{
	public const int ErrorQuestUUIDInvalid = 203;
	public const int ErrorQuestSubMissionInvalid = 212;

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

	/// <summary>
	/// Ends the quest the user started last: each cleared sub-mission must be one of its own. The play and a win
	/// count in the user's quest progress, where a quest that opens on another's clear looks.
	/// </summary>
	int EndQuest(JObject user, JObject data, JObject result)
	{
		string questUUID = (string)data["quest_uuid"];
		if (string.IsNullOrEmpty(questUUID) || questUUID != (string)user["quest_uuid"]) { return ErrorQuestUUIDInvalid; }
		int questId = (int)user["quest_id"];
		JToken quest = QuestRow(questId);
		foreach (JToken subMission in (JArray)data["sub_missions"] ?? new JArray())
		{
			if ((int)subMission <= 0 || ((int)subMission != (int)quest[10] && (int)subMission != (int)quest[11] && (int)subMission != (int)quest[12])) { return ErrorQuestSubMissionInvalid; }
		}
		user["quest_uuid"] = null;
		JArray progress = (JArray)user["quest"];
		JToken entry = null;
		foreach (JToken played in progress) { if ((int)played["quest_id"] == questId) { entry = played; } }
		if (entry == null)
		{
			entry = new JObject { ["quest_id"] = questId, ["total_cnt"] = 0, ["win_cnt"] = 0 };
			progress.Add(entry);
		}
		entry["total_cnt"] = (int)entry["total_cnt"] + 1;
		entry["win_cnt"] = (int)entry["win_cnt"] + ((bool?)data["win"] == true ? 1 : 0);
		result["quest"] = progress;
		return NoError;
	}
}
