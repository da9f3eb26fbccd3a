using System.Collections;
using System.Collections.Generic;
using Models;
using UnityEngine;

/// <summary>
/// The battle's maps in play order, each a prefab under Resources/Maps: the first one, or the saved
/// one on a resumed quest, is in place from the start, and the next replaces it once the essential
/// enemies of the current one are down. The players spawn at the map's objects tagged "Respawn".
/// </summary>
public class BattleMapLoader : SimpleSingleton<BattleMapLoader>
{
	public const string MapResourceFolder = "Maps/";
	public const string PlayerSpawnPointTag = "Respawn";

	public readonly List<string> MapNames = new List<string>();

	public int CurrentMapIndex { get; private set; }

	public GameObject CurrentMap { get; private set; }

	public bool IsSwitchingMap { get; private set; }

	public string CurrentMapName
	{
		get { return CurrentMapIndex < MapNames.Count ? MapNames[CurrentMapIndex] : string.Empty; }
	}

	public bool IsOnLastMap
	{
		get { return CurrentMapIndex >= MapNames.Count - 1; }
	}

	private readonly EndGameCondition_Extermination mapCleared = new EndGameCondition_Extermination();

	protected override void Awake()
	{
		base.Awake();
		if (IsMarkedForDestroy)
		{
			return;
		}
		// The debug map test picks the maps; otherwise they are the quest's map group, in order.
		BattleMapOverrider overrider = FindObjectOfType<BattleMapOverrider>();
		CurrentQuestModel questModel = MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel;
		if (overrider != null && overrider.BattleMapNames.Count > 0)
		{
			MapNames.AddRange(overrider.BattleMapNames);
		}
		else if (questModel.SelectedQuest != null)
		{
			List<MasterData_MapGroup> mapGroups = MonoSingleton<WebModelData>.GetInstance.MasterData.MapGroups.MapGroups.FindAll(x => x.quest_id == questModel.SelectedQuest.quest_id);
			mapGroups.Sort((x, y) => x.sort.CompareTo(y.sort));
			MapNames.AddRange(mapGroups.ConvertAll(x => x.map_id));
		}
		LoadMap(questModel.Data.ShouldExecuteInGameLoad ? SimpleSingleton<SaveManager>.GetInstance.GetSavedBattleMapIndex() : 0);
	}

	private void Update()
	{
		if (NetworkManager.IsMasterClient && SimpleSingleton<BattlePhaseManager>.GetInstance.IsInBattle && mapCleared.IsVerified)
		{
			SwitchToNextMap();
		}
	}

	/// <summary>
	/// The master client switches once the map is cleared, and tells the others to.
	/// </summary>
	public void SwitchToNextMap()
	{
		if (!IsSwitchingMap && !IsOnLastMap)
		{
			StartCoroutine(SwitchToNextMap_IE());
		}
	}

	/// <summary>
	/// The battle pauses while the decks stop and move to the next map, whose enemies replace those
	/// left on this one (at once, so that none of the next map's that come from the master client go
	/// with them); the battle goes on there once the map starts for every player, and the quest is
	/// saved then.
	/// </summary>
	private IEnumerator SwitchToNextMap_IE()
	{
		IsSwitchingMap = true;
		SimpleSingleton<BattlePhaseManager>.GetInstance.ChangePhase(BattlePhaseManager.States.Start);
		SimpleSingleton<BattleNetworkManager>.GetInstance.SendMapSwitchStart();
		List<PlayerDeck> decks = SimpleSingleton<PlayerManager>.GetInstance.PlayerDecks;
		decks.ForEach(x => x.OnStartMapSwitch());
		EnemyManager enemies = SimpleSingleton<EnemyManager>.GetInstance;
		enemies.SleepingEnemies.ForEach(x => Destroy(x.gameObject));
		enemies.ActiveEnemies.ForEach(x => Destroy(x.gameObject));
		enemies.SleepingEnemies.Clear();
		enemies.ActiveEnemies.Clear();
		yield return null;

		LoadMap(CurrentMapIndex + 1);
		decks.ForEach(x => x.OnEndMapSwitch());
		IsSwitchingMap = false;
		yield return SimpleSingleton<BattleNetworkManager>.GetInstance.WaitForMapStart_IE();
		SimpleSingleton<BattlePhaseManager>.GetInstance.ChangePhase(BattlePhaseManager.States.Battle);
		if (SimpleSingleton<SaveManager>.HasInstance())
		{
			SimpleSingleton<SaveManager>.GetInstance.DoSaveProcess();
		}
	}

	private void LoadMap(int mapIndex)
	{
		if (CurrentMap != null)
		{
			Destroy(CurrentMap);
		}
		CurrentMapIndex = Mathf.Clamp(mapIndex, 0, Mathf.Max(MapNames.Count - 1, 0));
		GameObject mapPrefab = Resources.Load<GameObject>(MapResourceFolder + CurrentMapName);
		if (mapPrefab == null)
		{
			Debug.LogError("No battle map named " + CurrentMapName);
			return;
		}
		CurrentMap = Instantiate(mapPrefab, transform);
		List<Transform> spawnPoints = SimpleSingleton<PlayerManager>.GetInstance.SpawnPoints;
		spawnPoints.Clear();
		foreach (Transform child in CurrentMap.GetComponentsInChildren<Transform>(true))
		{
			if (child.CompareTag(PlayerSpawnPointTag))
			{
				spawnPoints.Add(child);
			}
		}
		mapCleared.OnLevelLoaded();
		Debug.Log("Battle map " + (CurrentMapIndex + 1) + "/" + MapNames.Count + ": " + CurrentMapName);
	}
}
