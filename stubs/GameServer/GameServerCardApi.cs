// Stands in for the game server's combine and evolution of cards and gadgets, applied from the master tables (cards,
// gadgets, card levels, evolutions and their materials) to the user store.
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
	public const int ErrorGadgetUsingByDeck = 803;

	/// <summary>The most materials one combine takes.</summary>
	public const int CombineMaterialMax = 10;
	// The object types of the evolution materials (the game's ApiConstants.ObjectTypes).
	const int ObjectCard = 2, ObjectGadget = 3, ObjectStone = 4;
	// Columns of a card and of a gadget row: the most luck (gadgets have none), level table type, highest level, material exp.
	static readonly Dictionary<string, int[]> Columns = new Dictionary<string, int[]> { { "card", new[] { 9, 11, 12, 31 } }, { "gadget", new[] { -1, 4, 5, 18 } } };

	// The base card or gadget and its materials of the same kind: each the user's, none twice, none in a deck.
	int TakeObjects(JObject user, string kind, JObject data, out JObject owned, out List<JObject> materials)
	{
		owned = FindById(user[kind], (int?)data["user_" + kind + "_id"] ?? 0);
		materials = new List<JObject>();
		int invalid = kind == "card" ? ErrorCardUserIdInvalid : ErrorGadgetUserIdInvalid;
		foreach (JToken id in (data["material_user_" + kind + "_ids"] as JArray) ?? new JArray())
		{
			JObject material = FindById(user[kind], (int)id);
			if (material == null || material == owned || materials.Contains(material)) { return invalid; }
			foreach (JToken deck in (JArray)user["deck"])
			{
				foreach (JToken slot in (JArray)deck["DeckCharacters"])
				{
					if (kind == "card" ? (int)slot["user_card_id"] == (int)id : slot["user_gadget_ids"].ToObject<List<int>>().Contains((int)id)) { return kind == "card" ? ErrorCardUsingByDeck : ErrorGadgetUsingByDeck; }
				}
			}
			materials.Add(material);
		}
		return owned == null ? invalid : NoError;
	}

	JToken Master(string kind, JObject owned)
	{
		return Row(kind + "s", (int)owned[kind + "_id"]);
	}

	/// <summary>
	/// The materials' exp (more on a bonus) raises the base's level along its level table up to its highest level;
	/// each material card of the same card adds a luck, up to its most.
	/// </summary>
	int Combine(JObject user, string kind, JObject data, JObject result)
	{
		JObject owned;
		List<JObject> materials;
		int error = TakeObjects(user, kind, data, out owned, out materials);
		if (error != NoError) { return error; }
		if (materials.Count == 0) { return ErrorNoMaterial; }
		if (materials.Count > CombineMaterialMax) { return ErrorCardCombineMaterialMaxNum; }
		int[] columns = Columns[kind];
		JToken master = Master(kind, owned);
		int exp = 0;
		int luck = (int?)owned["luck"] ?? 0;
		foreach (JObject material in materials)
		{
			exp += (int)Master(kind, material)[columns[3]];
			luck += (int)material[kind + "_id"] == (int)owned[kind + "_id"] ? 1 : 0;
			((JArray)user[kind]).Remove(material);
		}
		// Normal, then the bonuses of one and a half and twice the exp.
		int roll = random.Next(100);
		int successType = roll < 80 ? 0 : roll < 95 ? 1 : 2;
		owned["exp"] = ((int?)owned["exp"] ?? 0) + exp * (2 + successType) / 2;
		int level = 1;
		foreach (JToken row in Table("card_levels"))
		{
			if ((int)row[0] == (int)master[columns[1]] && (int)row[2] <= (int)owned["exp"]) { level = Math.Max(level, (int)row[1]); }
		}
		owned["level"] = Math.Min(level, (int)master[columns[2]]);
		if (columns[0] >= 0) { owned["luck"] = Math.Min(luck, (int)master[columns[0]]); }
		result[kind] = owned.DeepClone();
		result["success_type"] = successType;
		return NoError;
	}

	/// <summary>
	/// A card or gadget at its highest level with the luck and materials of its evolution (cards or gadgets, stones)
	/// becomes the evolved one at level 1; the materials are spent.
	/// </summary>
	int Evolve(JObject user, string kind, JObject data, JObject result)
	{
		JObject owned;
		List<JObject> materials;
		int error = TakeObjects(user, kind, data, out owned, out materials);
		if (error != NoError) { return error; }
		if ((int)owned["level"] < (int)Master(kind, owned)[Columns[kind][2]]) { return ErrorNotMaxLevel; }
		JToken evolution = null;
		foreach (JToken row in Table(kind + "_evolutions")) { if ((int)row[1] == (int)owned[kind + "_id"]) { evolution = row; } }
		if (evolution == null) { return ErrorMaterialInvalid; }
		var unused = new List<JObject>(materials);
		var stones = new List<KeyValuePair<JObject, int>>();
		foreach (JToken need in Table(kind + "_evol_materials"))
		{
			if ((int)need[0] != (int)evolution[0]) { continue; }
			int objectId = (int)need[2], num = (int)need[3];
			if (((int?)owned["luck"] ?? 0) < (int)need[4]) { return ErrorCardEvolMaterialLuckNotEnough; }
			if ((int)need[1] == (kind == "card" ? ObjectCard : ObjectGadget))
			{
				List<JObject> matching = unused.FindAll(x => (int)x[kind + "_id"] == objectId);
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
		materials.ForEach(x => ((JArray)user[kind]).Remove(x));
		owned[kind + "_id"] = evolution[2];
		owned["level"] = 1;
		owned["exp"] = 0;
		result[kind] = owned.DeepClone();
		result["stone"] = user["stone"].DeepClone();
		return NoError;
	}
}
