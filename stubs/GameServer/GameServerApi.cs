// Stands in for the game server's API: answers each path the game calls from an in-memory user store.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public partial class GameServer
{
	// The error codes of the game's ApiConstants.RequestErrors that this server sends.
	public const int NoError = 0;
	public const int ErrorMaintenance = 1;
	public const int ErrorUserLoginFailure = 100;
	public const int ErrorInvalidSession = 101;
	public const int ErrorTutorialNotFinish = 110;
	public const int ErrorTutorialIsFinish = 111;
	public const int ErrorQuestIsClosed = 200;
	public const int ErrorDeckIdInvalid = 504;
	/// <summary>Answers a path this server has no API for; the game has no name for it.</summary>
	public const int ErrorUnknownApi = 9000;

	/// <summary>The step the game sends once the whole tutorial is done.</summary>
	public const int TutorialEndStep = 100;

	readonly Dictionary<string, JObject> usersByDevice = new Dictionary<string, JObject>();
	readonly Dictionary<string, JObject> usersBySession = new Dictionary<string, JObject>();
	int lastViewID = 100000000;

	/// <summary>Seconds added to the real clock, to let time pass on the server.</summary>
	public long ClockOffset;

	/// <summary>While set, every API call answers MAINTENANCE with this message.</summary>
	public string MaintenanceMessage;

	public long Now
	{
		get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds() + ClockOffset; }
	}

	/// <summary>The user data of the device that logged in with this uuid; null if it never did.</summary>
	public JObject GetUser(string uuid)
	{
		lock (this) { JObject user; return usersByDevice.TryGetValue(uuid, out user) ? user : null; }
	}

	/// <summary>Forgets every session, as a restarted server would: each later call answers INVALID_SESSION.</summary>
	public void ForgetSessions()
	{
		lock (this) { usersBySession.Clear(); }
	}

	partial void HandleApi(string path, string body, ref string reply)
	{
		JObject request;
		try { request = JObject.Parse(body); }
		catch (JsonException) { return; }
		JObject data = request["data"] as JObject ?? new JObject();
		var result = new JObject();
		int error;

		JObject user;
		usersBySession.TryGetValue((string)request["session_id"] ?? "", out user);
		if (MaintenanceMessage != null)
		{
			error = ErrorMaintenance;
			result["maintenance"] = new JObject { ["message"] = MaintenanceMessage, ["isAdmin"] = false };
		}
		else if (path == "user/login") { error = Login(data, result); }
		else if (user == null) { error = ErrorInvalidSession; }
		else if (path == "user/data") { error = NoError; result["user"] = user.DeepClone(); }
		else if (path == "user/tutorial_set") { error = SetTutorial(user, data, result); }
		else if (path == "user/bonus") { error = LoginBonus(user, result); }
		else if (path == "quest/start") { error = StartQuest(user, data, result); }
		else if (path == "quest/resume") { error = ResumeQuest(user, data, result); }
		else if (path == "quest/end") { error = EndQuest(user, data, result); }
		else { error = MenuApi(path, user, data, result); }

		reply = new JObject { ["error"] = error, ["time"] = Now, ["data"] = result }.ToString(Formatting.None);
		SaveStore();
	}

	int Login(JObject data, JObject result)
	{
		string uuid = (string)data["uuid"];
		if (string.IsNullOrEmpty(uuid)) { return ErrorUserLoginFailure; }
		JObject user;
		if (!usersByDevice.TryGetValue(uuid, out user))
		{
			user = NewUser();
			usersByDevice[uuid] = user;
		}
		string session = Guid.NewGuid().ToString("N");
		usersBySession[session] = user;
		result["account"] = new JObject { ["uuid"] = uuid, ["session_id"] = session };
		return NoError;
	}

	/// <summary>The step only moves forward; a finished tutorial takes no more steps.</summary>
	int SetTutorial(JObject user, JObject data, JObject result)
	{
		int current = (int)user["tutorial"];
		if (current >= TutorialEndStep) { return ErrorTutorialIsFinish; }
		int step = (int?)data["step"] ?? current;
		user["tutorial"] = Math.Max(current, step);
		result["tutorial"] = user["tutorial"];
		return NoError;
	}

	/// <summary>Once a day after the tutorial: counts the login and sends a present.</summary>
	int LoginBonus(JObject user, JObject result)
	{
		if ((int)user["tutorial"] < TutorialEndStep) { return ErrorTutorialNotFinish; }
		long today = Now / 86400;
		long lastDay = (long)user["bonus_day"];
		if (today != lastDay)
		{
			var login = (JObject)user["login"];
			login["total_cnt"] = (int)login["total_cnt"] + 1;
			login["continue_cnt"] = today == lastDay + 1 ? (int)login["continue_cnt"] + 1 : 1;
			user["bonus_day"] = today;
			var present = (JObject)user["present"];
			var list = (JArray)present["list"];
			list.Add(new JObject { ["id"] = list.Count + 1, ["object_type"] = 1, ["object_id"] = 1, ["num"] = 10,
				["title"] = "Login bonus", ["message"] = "Day " + login["total_cnt"], ["create_at"] = Now, ["manage_flag"] = 1 });
			present["total"] = list.Count;
		}
		result["login"] = user["login"];
		result["present"] = user["present"];
		return NoError;
	}

	int StartQuest(JObject user, JObject data, JObject result)
	{
		int questId = (int?)data["quest_id"] ?? 0;
		JToken quest = QuestRow(questId);
		long closedAt = quest == null ? 0 : (long)quest[15];
		if (quest == null || (closedAt > 0 && Now >= closedAt)) { return ErrorQuestIsClosed; }
		int deckId = (int?)data["deck_id"] ?? 0;
		bool hasDeck = false;
		foreach (JToken deck in (JArray)user["deck"]) { hasDeck |= (int)deck["deck_id"] == deckId; }
		if (!hasDeck) { return ErrorDeckIdInvalid; }
		user["quest_uuid"] = Guid.NewGuid().ToString();
		user["quest_id"] = questId;
		result["quest_uuid"] = user["quest_uuid"];
		return NoError;
	}

	JToken QuestRow(int questId)
	{
		foreach (JToken row in Table("quests")) { if ((int)row[0] == questId) { return row; } }
		return null;
	}

	JArray Table(string name)
	{
		string file = Path.Combine(DataFolder, name + ".json");
		return File.Exists(file) ? JArray.Parse(File.ReadAllText(file)) : new JArray();
	}

	/// <summary>
	/// A new player at the first tutorial step, owning every character and gadget of the master data,
	/// a card of each character in one deck, some of every item and stone, a ticket of each kind, a
	/// free lesson under way and a lesson slot for the first ticket.
	/// </summary>
	JObject NewUser()
	{
		long now = Now;
		lastViewID++;
		var characters = new JArray();
		var cards = new JArray();
		var deckCharacters = new JArray();
		var seen = new HashSet<int>();
		foreach (JToken row in Table("cards"))
		{
			int characterId = (int)row[1];
			if (!seen.Add(characterId)) { continue; }
			characters.Add(new JObject { ["id"] = seen.Count, ["character_id"] = characterId, ["level"] = 1 });
			cards.Add(new JObject { ["id"] = seen.Count, ["card_id"] = (int)row[0], ["level"] = 1, ["luck"] = 1, ["created_at"] = now });
			deckCharacters.Add(new JObject { ["user_card_id"] = seen.Count, ["user_gadget_ids"] = new JArray() });
		}
		var gadgets = new JArray();
		foreach (JToken row in Table("gadgets"))
		{
			gadgets.Add(new JObject { ["id"] = gadgets.Count + 1, ["gadget_id"] = (int)row[0], ["level"] = 1 });
		}
		if (gadgets.Count > 0 && deckCharacters.Count > 0) { ((JArray)deckCharacters[0]["user_gadget_ids"]).Add(1); }
		var items = new JArray();
		foreach (JToken row in Table("items")) { items.Add(new JObject { ["id"] = (int)row[0], ["num"] = 100, ["total"] = 100 }); }
		var stones = new JArray();
		foreach (JToken row in Table("stones")) { stones.Add(new JObject { ["id"] = (int)row[0], ["num"] = 10 }); }
		var tickets = new JArray();
		foreach (JToken row in Table("tickets"))
		{
			tickets.Add(new JObject { ["id"] = tickets.Count + 1, ["ticket_id"] = (int)row[0], ["status"] = 0, ["exp_dt"] = now + 7 * 86400 });
		}
		var lessons = new JArray
		{
			new JObject { ["id"] = 1, ["user_ticket_id"] = 0, ["lesson_time_id"] = -1, ["status"] = -1, ["end_time"] = -1, ["user_character_id"] = -1 }
		};
		if (tickets.Count > 0)
		{
			lessons.Add(new JObject { ["id"] = 2, ["user_ticket_id"] = 1, ["lesson_time_id"] = -1, ["status"] = -1, ["end_time"] = -1, ["user_character_id"] = -1 });
		}

		return new JObject
		{
			["view_id"] = lastViewID.ToString(),
			["nickname"] = "Player" + lastViewID,
			["auth_key"] = Guid.NewGuid().ToString("N"),
			["level"] = 1,
			["tutorial"] = 0,
			["gadget_max"] = 100,
			["title"] = new JArray(),
			["character"] = characters,
			["card"] = cards,
			["gadget"] = gadgets,
			["deck"] = new JArray { new JObject { ["deck_id"] = 1, ["DeckCharacters"] = deckCharacters } },
			["item"] = items,
			["stone"] = stones,
			["ticket"] = tickets,
			["lesson"] = lessons,
			["quest"] = new JArray(),
			["present"] = new JObject { ["list"] = new JArray(), ["total"] = 0 },
			["login"] = new JObject { ["total_cnt"] = 0, ["continue_cnt"] = 0 },
			["bonus_day"] = 0L
		};
	}
}
