// Stands in for the game server's card API: combine and evolution, applied from the master tables (cards, card
// levels, card evolutions and their materials) to the user store.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public partial class GameServer
{
	public const int ErrorCardUserIdInvalid = 300;
	public const int ErrorCardUsingByDeck = 302;
	public const int ErrorCardCombineMaterialMaxNum = 304;
	public const int ErrorCardEvolMaterialLuckNotEnough = 306;
	public const int ErrorMaterialStoneNotEnough = 310;
	public const int ErrorNoMaterial = 311;
	public const int ErrorMaterialInvalid = 312;
	public const int ErrorNotMaxLevel = 313;

	/// <summary>The most material cards one combine takes.</summary>
	public const int CombineMaterialMax = 10;
	// The object types of the evolution materials (the game's ApiConstants.ObjectTypes).
	const int ObjectCard = 2;
	const int ObjectStone = 4;
	// Columns of a card row.
	const int CardMaxLuck = 9, CardLevelType = 11, CardMaxLevel = 12, CardMaterialExp = 31;

	// The base card and its material cards: each the user's, none twice, none in a deck.
	int TakeCards(JObject user, JObject data, out JObject card, out List<JObject> materials)
	{
		card = FindById(user["card"], (int?)data["user_card_id"] ?? 0);
		materials = new List<JObject>();
		foreach (JToken id in (data["material_user_card_ids"] as JArray) ?? new JArray())
		{
			JObject material = FindById(user["card"], (int)id);
			if (material == null || material == card || materials.Contains(material)) { return ErrorCardUserIdInvalid; }
			foreach (JToken deck in (JArray)user["deck"])
			{
				foreach (JToken slot in (JArray)deck["DeckCharacters"]) { if ((int)slot["user_card_id"] == (int)id) { return ErrorCardUsingByDeck; } }
			}
			materials.Add(material);
		}
		return card == null ? ErrorCardUserIdInvalid : NoError;
	}

	/// <summary>
	/// The materials' exp (more on a bonus) raises the base card's level along its level table up to its
	/// highest level; each material of the same card adds a luck, up to its most.
	/// </summary>
	int CombineCard(JObject user, JObject data, JObject result)
	{
		JObject card;
		List<JObject> materials;
		int error = TakeCards(user, data, out card, out materials);
		if (error != NoError) { return error; }
		if (materials.Count == 0) { return ErrorNoMaterial; }
		if (materials.Count > CombineMaterialMax) { return ErrorCardCombineMaterialMaxNum; }
		JToken master = Row("cards", (int)card["card_id"]);
		int exp = 0;
		int luck = (int)card["luck"];
		foreach (JObject material in materials)
		{
			exp += (int)Row("cards", (int)material["card_id"])[CardMaterialExp];
			luck += (int)material["card_id"] == (int)card["card_id"] ? 1 : 0;
			((JArray)user["card"]).Remove(material);
		}
		// Normal, then the bonuses of one and a half and twice the exp.
		int roll = random.Next(100);
		int successType = roll < 80 ? 0 : roll < 95 ? 1 : 2;
		card["exp"] = ((int?)card["exp"] ?? 0) + exp * (2 + successType) / 2;
		int level = 1;
		foreach (JToken row in Table("card_levels"))
		{
			if ((int)row[0] == (int)master[CardLevelType] && (int)row[2] <= (int)card["exp"]) { level = Math.Max(level, (int)row[1]); }
		}
		card["level"] = Math.Min(level, (int)master[CardMaxLevel]);
		card["luck"] = Math.Min(luck, (int)master[CardMaxLuck]);
		result["card"] = card.DeepClone();
		result["success_type"] = successType;
		return NoError;
	}

	/// <summary>
	/// A card at its highest level with the luck and materials of its evolution (material cards, stones) becomes
	/// the evolved card at level 1; the materials are spent.
	/// </summary>
	int EvolveCard(JObject user, JObject data, JObject result)
	{
		JObject card;
		List<JObject> materials;
		int error = TakeCards(user, data, out card, out materials);
		if (error != NoError) { return error; }
		if ((int)card["level"] < (int)Row("cards", (int)card["card_id"])[CardMaxLevel]) { return ErrorNotMaxLevel; }
		JToken evolution = null;
		foreach (JToken row in Table("card_evolutions")) { if ((int)row[1] == (int)card["card_id"]) { evolution = row; } }
		if (evolution == null) { return ErrorMaterialInvalid; }
		var unused = new List<JObject>(materials);
		var stones = new List<KeyValuePair<JObject, int>>();
		foreach (JToken need in Table("card_evol_materials"))
		{
			if ((int)need[0] != (int)evolution[0]) { continue; }
			int objectId = (int)need[2], num = (int)need[3];
			if ((int)card["luck"] < (int)need[4]) { return ErrorCardEvolMaterialLuckNotEnough; }
			if ((int)need[1] == ObjectCard)
			{
				List<JObject> matching = unused.FindAll(x => (int)x["card_id"] == objectId);
				if (matching.Count < num) { return ErrorNoMaterial; }
				matching.GetRange(0, num).ForEach(x => unused.Remove(x));
			}
			else
			{
				JObject stone = (int)need[1] == ObjectStone ? FindById(user["stone"], objectId) : null;
				if (stone == null || (int)stone["num"] < num) { return ErrorMaterialStoneNotEnough; }
				stones.Add(new KeyValuePair<JObject, int>(stone, num));
			}
		}
		if (unused.Count > 0) { return ErrorMaterialInvalid; }
		stones.ForEach(x => x.Key["num"] = (int)x.Key["num"] - x.Value);
		materials.ForEach(x => ((JArray)user["card"]).Remove(x));
		card["card_id"] = evolution[2];
		card["level"] = 1;
		card["exp"] = 0;
		result["card"] = card.DeepClone();
		result["stone"] = user["stone"].DeepClone();
		return NoError;
	}
}
