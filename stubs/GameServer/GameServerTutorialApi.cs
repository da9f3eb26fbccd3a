// Stands in for the game server's menu API: gacha draws, supports, deck saves, lessons and name changes, from the user store.
using System;
using Newtonsoft.Json.Linq;

public partial class GameServer
{
	public const int ErrorNGWordCheck = 112;
	public const int ErrorDeckCardIdInvalid = 501;
	public const int ErrorGadgetUserIdInvalid = 800;
	public const int ErrorGachaNotOpen = 906;
	public const int ErrorGachaConsumeNotEnough = 907;
	public const int ErrorLessonCharacterIsInvalid = 1103;
	public const int ErrorLessonCharacterIsInLesson = 1104;
	public const int ErrorLessonTimeIdIsInvalid = 1106;
	public const int ErrorLessonStatusIsNotValid = 1107;

	/// <summary>The tutorial step of the first draw; the draw ends it.</summary>
	public const int TutorialGachaStep = 4;
	public const int NameMaxLength = 12;

	readonly Random random = new Random();

	int MenuApi(string path, JObject user, JObject data, JObject result)
	{
		switch (path)
		{
			case "gacha/draw": return DrawGacha(user, data, result);
			case "quest/support_list": return SupportList(user, result);
			case "deck/save": return SaveDeck(user, data, result);
			case "lesson/set": return SetLesson(user, data, result);
			case "lesson/skip": return SkipLesson(user, data, result);
			case "lesson/finish": return FinishLesson(user, data, result);
			case "user/name_change": return ChangeName(user, data, result);
			case "card/combine": return Combine(user, "card", data, result);
			case "card/evolution": return Evolve(user, "card", data, result);
			case "gadget/combine": return Combine(user, "gadget", data, result);
			case "gadget/evolution": return Evolve(user, "gadget", data, result);
		}
		return ErrorUnknownApi;
	}

	static JObject FindById(JToken list, int id, string key = "id")
	{
		foreach (JObject row in (JArray)list) { if ((int)row[key] == id) { return row; } }
		return null;
	}

	JToken Row(string table, int id)
	{
		foreach (JToken row in Table(table)) { if ((int)row[0] == id) { return row; } }
		return null;
	}

	string Config(string name)
	{
		foreach (JToken row in Table("configs")) { if ((string)row[0] == name) { return (string)row[1]; } }
		return null;
	}

	static int NextId(JArray list)
	{
		int id = 0;
		foreach (JObject row in list) { id = Math.Max(id, (int)row["id"]); }
		return id + 1;
	}

	/// <summary>Pays the price, then draws cards or gadgets at random; the tutorial's draw gives its card and ends its step.</summary>
	int DrawGacha(JObject user, JObject data, JObject result)
	{
		int gachaId = (int?)data["gacha_id"] ?? 0;
		int count = (int?)data["draw_count"] ?? 0;
		JToken gacha = Row("gachas", gachaId);
		JToken price = null;
		foreach (JToken row in Table("gacha_prices")) { if ((int)row[0] == gachaId && (int)row[1] == count) { price = row; } }
		if (gacha == null || price == null) { return ErrorGachaNotOpen; }
		JObject item = FindById(user["item"], (int)gacha[2]);
		if (item == null || (int)item["num"] < (int)price[2]) { return ErrorGachaConsumeNotEnough; }
		item["num"] = (int)item["num"] - (int)price[2];
		bool tutorial = (int)user["tutorial"] == TutorialGachaStep;
		bool cards = (int)gacha[1] == 1;
		JArray pool = Table(cards ? "cards" : "gadgets");
		JArray owned = (JArray)user[cards ? "card" : "gadget"];
		var drawn = new JArray();
		for (int i = 0; i < count; i++)
		{
			int objectId = (int)pool[random.Next(pool.Count)][0];
			int tutorialCard;
			if (tutorial && cards && int.TryParse(Config("TutorialCardID"), out tutorialCard)) { objectId = tutorialCard; }
			var drawnObject = new JObject { ["id"] = NextId(owned), [cards ? "card_id" : "gadget_id"] = objectId, ["level"] = 1 };
			if (cards) { drawnObject["luck"] = 1; drawnObject["created_at"] = Now; }
			owned.Add(drawnObject);
			drawn.Add(drawnObject.DeepClone());
		}
		if (tutorial) { user["tutorial"] = TutorialGachaStep + 1; }
		result[cards ? "card" : "gadget"] = drawn;
		result["item"] = new JArray(item.DeepClone());
		return NoError;
	}

	/// <summary>Other players lend the first slot of their deck; a guest player is made when there are no others.</summary>
	int SupportList(JObject user, JObject result)
	{
		if (usersByDevice.Count < 2) { usersByDevice["guest"] = NewUser(); }
		var supports = new JArray();
		foreach (JObject other in usersByDevice.Values)
		{
			if (other == user) { continue; }
			JObject slot = (JObject)other["deck"][0]["DeckCharacters"][0];
			JObject card = FindById(other["card"], (int)slot["user_card_id"]);
			var gadgets = new JArray();
			foreach (int gadgetId in (JArray)slot["user_gadget_ids"])
			{
				JObject gadget = FindById(other["gadget"], gadgetId);
				gadgets.Add(new JObject { ["gadget_id"] = gadget["gadget_id"], ["level"] = gadget["level"] });
			}
			JObject character = FindById(other["character"], (int)Row("cards", (int)card["card_id"])[1], "character_id");
			supports.Add(new JObject
			{
				["user"] = new JObject { ["view_id"] = other["view_id"], ["nickname"] = other["nickname"], ["level"] = other["level"], ["achieve"] = new JArray() },
				["main"] = new JObject { ["card_id"] = card["card_id"], ["level"] = card["level"], ["luck"] = card["luck"] },
				["sub"] = gadgets,
				["character_level"] = character["level"]
			});
		}
		result["supports"] = supports;
		return NoError;
	}

	/// <summary>Every card and gadget of the new slots must be the user's.</summary>
	int SaveDeck(JObject user, JObject data, JObject result)
	{
		JObject deck = FindById(user["deck"], (int?)data["deck_id"] ?? 0, "deck_id");
		if (deck == null) { return ErrorDeckIdInvalid; }
		var slots = new JArray();
		foreach (JObject slot in (JArray)data["DeckCharacters"] ?? new JArray())
		{
			if (FindById(user["card"], (int)slot["user_card_id"]) == null) { return ErrorDeckCardIdInvalid; }
			var gadgetIds = slot["user_gadget_ids"] as JArray ?? new JArray();
			foreach (int gadgetId in gadgetIds) { if (FindById(user["gadget"], gadgetId) == null) { return ErrorGadgetUserIdInvalid; } }
			slots.Add(new JObject { ["user_card_id"] = slot["user_card_id"], ["user_gadget_ids"] = gadgetIds });
		}
		deck["DeckCharacters"] = slots;
		result["deck"] = deck;
		return NoError;
	}

	/// <summary>An empty slot takes a character of the user who is in no other lesson, for one of the lesson times.</summary>
	int SetLesson(JObject user, JObject data, JObject result)
	{
		JObject lesson = FindById(user["lesson"], (int?)data["id"] ?? 0);
		if (lesson == null || (int)lesson["status"] != -1) { return ErrorLessonStatusIsNotValid; }
		int characterId = (int?)data["user_character_id"] ?? 0;
		if (FindById(user["character"], characterId) == null) { return ErrorLessonCharacterIsInvalid; }
		foreach (JObject other in (JArray)user["lesson"]) { if ((int)other["status"] != -1 && (int)other["user_character_id"] == characterId) { return ErrorLessonCharacterIsInLesson; } }
		JToken time = Row("lesson_times", (int?)data["lesson_time_id"] ?? 0);
		if (time == null) { return ErrorLessonTimeIdIsInvalid; }
		lesson["status"] = 1;
		lesson["user_character_id"] = characterId;
		lesson["lesson_time_id"] = time[0];
		lesson["end_time"] = Now + (int)time[2];
		result["lesson"] = lesson;
		return NoError;
	}

	/// <summary>A running lesson ends at once.</summary>
	int SkipLesson(JObject user, JObject data, JObject result)
	{
		JObject lesson = FindById(user["lesson"], (int?)data["id"] ?? 0);
		if (lesson == null || (int)lesson["status"] != 1) { return ErrorLessonStatusIsNotValid; }
		lesson["status"] = 2;
		lesson["end_time"] = Now;
		result["lesson"] = lesson;
		return NoError;
	}

	/// <summary>A lesson whose time is up gives its character the experience of its time, the level following it, and frees its slot.</summary>
	int FinishLesson(JObject user, JObject data, JObject result)
	{
		JObject lesson = FindById(user["lesson"], (int?)data["id"] ?? 0);
		bool timeIsUp = lesson != null && ((int)lesson["status"] == 2 || ((int)lesson["status"] == 1 && (long)lesson["end_time"] <= Now));
		if (!timeIsUp) { return ErrorLessonStatusIsNotValid; }
		JObject character = FindById(user["character"], (int)lesson["user_character_id"]);
		int exp = ((int?)character["exp"] ?? 0) + (int)Row("lesson_times", (int)lesson["lesson_time_id"])[3];
		character["exp"] = exp;
		foreach (JToken level in Table("characters_levels")) { if ((int)level[1] <= exp) { character["level"] = Math.Max((int)character["level"], (int)level[0]); } }
		lesson["status"] = -1;
		lesson["user_character_id"] = -1;
		lesson["lesson_time_id"] = -1;
		lesson["end_time"] = -1;
		result["lesson"] = lesson;
		result["character"] = character;
		return NoError;
	}

	int ChangeName(JObject user, JObject data, JObject result)
	{
		string nickname = ((string)data["nickname"] ?? "").Trim();
		if (nickname.Length == 0 || nickname.Length > NameMaxLength) { return ErrorNGWordCheck; }
		user["nickname"] = nickname;
		result["nickname"] = nickname;
		return NoError;
	}
}
