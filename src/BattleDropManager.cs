using System.Collections.Generic;
using Models;

/// <summary>
/// What the players picked up in the battle: the drops, each a treasure taken unless it is one of
/// the quest's objective items, which are counted.
/// </summary>
public class BattleDropManager : SimpleSingleton<BattleDropManager>
{
	public List<MasterData_DropObject> ObtainedDrops { get; private set; }

	public int ObjectiveItemCount { get; private set; }

	public BattleDropManager()
	{
		ObtainedDrops = new List<MasterData_DropObject>();
	}

	public void ObtainDrop(MasterData_DropObject drop, bool isObjectiveItem)
	{
		ObtainedDrops.Add(drop);
		if (isObjectiveItem)
		{
			ObjectiveItemCount += drop.num;
		}
		else
		{
			SimpleSingleton<BattleStatisticsManager>.GetInstance.Statistics.TakenTreasure++;
		}
	}

	public void LoadData(List<MasterData_DropObject> drops, int objectiveItemCount)
	{
		ObtainedDrops = new List<MasterData_DropObject>(drops);
		ObjectiveItemCount = objectiveItemCount;
	}
}
