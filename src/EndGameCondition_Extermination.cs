using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every essential enemy of the current map has appeared and fallen.
/// </summary>
public class EndGameCondition_Extermination : AEndGameCondition
{
	private readonly List<SpawnPoint_Enemy> essentialSpawnPoints = new List<SpawnPoint_Enemy>();

	public override bool IsVerified
	{
		get { return essentialSpawnPoints.TrueForAll(x => x.IsSpawned && (x.Enemy == null || !x.Enemy.IsValid())); }
	}

	public override void OnLevelLoaded()
	{
		essentialSpawnPoints.Clear();
		GameObject map = SimpleSingleton<BattleMapLoader>.GetInstance.CurrentMap;
		if (map != null)
		{
			essentialSpawnPoints.AddRange(map.GetComponentsInChildren<SpawnPoint_Enemy>(true));
			essentialSpawnPoints.RemoveAll(x => !x.IsEssential || !x.IsSpawnDataValid);
		}
	}
}
