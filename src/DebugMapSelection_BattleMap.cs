using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks the battle maps of the test battle, in play order, among every map named in the map groups
/// table; each map can be picked once, and at least one is needed.
/// </summary>
public class DebugMapSelection_BattleMap : ADebugMapTestSelection
{
	[SerializeField]
	private BattleMapOverrider battleMapOverrider;

	public override void Create()
	{
		if (!WebModelData.GetInstance.MasterData.MapGroups.IsLoaded)
		{
			WebModelData.GetInstance.MasterData.MapGroups.LoadDataFromCache();
		}

		List<string> mapNames = new List<string>();
		foreach (Models.MasterData_MapGroup mapGroup in WebModelData.GetInstance.MasterData.MapGroups.MapGroups)
		{
			if (!mapNames.Contains(mapGroup.map_id))
			{
				mapNames.Add(mapGroup.map_id);
			}
		}

		foreach (string mapName in mapNames)
		{
			UsableEntryObjects.Add(CreateEntry(DebugMapTestEntry.EntryType.UsableEntry, mapName, UsableEntrisParant));
			WillLoadEntryObjcts.Add(CreateEntry(DebugMapTestEntry.EntryType.WillLoadEntry, mapName, TempFolder));
		}
	}

	private DebugMapTestEntry CreateEntry(DebugMapTestEntry.EntryType entryType, string mapName, Transform parent)
	{
		GameObject element = Instantiate(entryObjectPrefab);
		DebugMapTestEntry entry = element.GetComponent<DebugMapTestEntry>();
		entry.Initialize(entryType, mapName, this.Notify);
		element.transform.SetParent(parent, false);
		return entry;
	}

	public override void Notify(string mapName, DebugMapTestEntry.EntryType entryType)
	{
		bool pick = entryType == DebugMapTestEntry.EntryType.UsableEntry;
		UsableEntryObjects.Find(v => v.EntryName == mapName).SetActiveObject(!pick);

		DebugMapTestEntry willLoadEntry = WillLoadEntryObjcts.Find(v => v.EntryName == mapName);
		willLoadEntry.SetActiveObject(pick);
		willLoadEntry.transform.SetParent(pick ? WillLoadEntrisParant : TempFolder, false);
		if (pick)
		{
			WillLoadEntries.Add(willLoadEntry);
			battleMapOverrider.BattleMapNames.Add(mapName);
		}
		else
		{
			WillLoadEntries.Remove(willLoadEntry);
			battleMapOverrider.BattleMapNames.Remove(mapName);
		}
	}

	public override bool IsSatisfyCondition()
	{
		return WillLoadEntries.Count > 0;
	}
}
