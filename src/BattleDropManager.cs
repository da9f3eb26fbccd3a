using System.Collections.Generic;
using Models;

/// <summary>
/// The battle's drops: what a fallen enemy drops, and what the players picked up, each a treasure
/// taken unless it is one of the quest's objective items, which are counted.
/// </summary>
public class BattleDropManager : SimpleSingleton<BattleDropManager>
{
	public BattleDropObject DropObjectPrefab;

	public List<MasterData_DropObject> ObtainedDrops { get; private set; }

	public int ObjectiveItemCount { get; private set; }

	public BattleDropManager()
	{
		ObtainedDrops = new List<MasterData_DropObject>();
	}

	/// <summary>
	/// Each object of the drops of the enemy's drop group falls where the enemy fell, as its rate in
	/// a hundred lets it; each treasure among them counts toward the battle's total.
	/// </summary>
	public void DropFrom(AEntityContainer enemy)
	{
		MasterDataContainer masterData = MonoSingleton<WebModelData>.GetInstance.MasterData;
		foreach (MasterData_DropGroup group in masterData.DropGroups.DropGroups.FindAll(x => x.group_id == enemy.Entity.ModelCharacter.drop_group_id))
		{
			foreach (MasterData_DropObject drop in masterData.DropObjects.DropObjects.FindAll(x => x.drop_id == group.drop_id))
			{
				if (UnityEngine.Random.Range(0, 100) < drop.rate)
				{
					Instantiate(DropObjectPrefab, enemy.Entity.LocalTransform.position, UnityEngine.Quaternion.identity).Drop = drop;
					if (!IsObjectiveItem(drop))
					{
						SimpleSingleton<BattleStatisticsManager>.GetInstance.Statistics.TotalTreasure++;
					}
				}
			}
		}
	}

	/// <summary>
	/// An item that the quest's item collection mission asks for (its value2).
	/// </summary>
	public bool IsObjectiveItem(MasterData_DropObject drop)
	{
		MasterData_Quest quest = MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel.SelectedQuest;
		MasterData_Quest_Mission mission = quest != null ? quest.QuestMission : null;
		return mission != null && mission.ObjectiveType == MasterData_Quest_Mission.ObjectiveTypes.ItemCollection
			&& drop.object_type == (int)ApiConstants.ObjectTypes.Item && drop.object_id == mission.value2;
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
