/*
 * Decides when a battle ends in a win or a loss. Start disables the component and builds win and
 * lose condition lists from the selected quest's main mission. When the phase manager switches to
 * Battle, each condition gets OnLevelLoaded and checking is switched on. Each frame after that,
 * every client updates the conditions, but only a master client that has not changed master client
 * judges them and calls setWin or setLose. Those calls disable checking, so the outcome is
 * reported once.
 */
using Models;
using System.Collections.Generic;
using UnityEngine;

public class EndGameWatcher : MonoBehaviour
{
	private bool CheckEndGame;

	private bool CheckWin
	{
		get
		{
			// A win needs the map loader idle on its last map and every win condition verified.
			// The win list is never empty after initialization, so TrueForAll cannot pass on an
			// empty list.
			return !SimpleSingleton<BattleMapLoader>.GetInstance.IsSwitchingMap && SimpleSingleton<BattleMapLoader>.GetInstance.IsOnLastMap && WinConditions.TrueForAll((AEndGameCondition x) => x.IsVerified);
		}
	}

	private bool CheckLose
	{
		get
		{
			// Having no valid player entity counts as a loss whatever the lose conditions say. An
			// empty lose list alone never produces a loss.
			if (!SimpleSingleton<PlayerManager>.GetInstance.HasAnyValidEntity())
			{
				return true;
			}
			return LoseConditions.Exists((AEndGameCondition x) => x.IsVerified);
		}
	}

	private void Start()
	{
		CheckEndGame = false;
		// Update stays off until the Battle phase, so conditions are not updated before
		// OnLevelLoaded has run.
		base.enabled = false;
		SimpleSingleton<BattlePhaseManager>.GetInstance.OnChangePhase += OnPhaseChange;
		InitializeEndGameConditions();
	}

	private List<AEndGameCondition> WinConditions = new List<AEndGameCondition>();

	private List<AEndGameCondition> LoseConditions = new List<AEndGameCondition>();

	private void InitializeConditionsFromMission(MasterData_Quest_Mission mission)
	{
		WinConditions.Clear();
		LoseConditions.Clear();
		// With no mission, for example when no quest is selected, the win condition falls back to
		// a single extermination condition.
		if (mission == null)
		{
			WinConditions.Add(new EndGameCondition_Extermination());
			return;
		}
		switch (mission.ObjectiveType)
		{
		case MasterData_Quest_Mission.ObjectiveTypes.BossExtermination:
			WinConditions.Add(new EndGameCondition_Extermination());
			// A positive value2 adds a Survive timer as a lose condition alongside the
			// extermination win.
			if (mission.value2 > 0)
			{
				LoseConditions.Add(new EndGameCondition_Timer(mission.value2, EndGameCondition_Timer.TimerDesign.Survive));
			}
			break;
		case MasterData_Quest_Mission.ObjectiveTypes.NormalExtermination:
		case MasterData_Quest_Mission.ObjectiveTypes.OtherExtermination:
		case MasterData_Quest_Mission.ObjectiveTypes.AreaProtection:
			WinConditions.Add(new EndGameCondition_Extermination());
			break;
		case MasterData_Quest_Mission.ObjectiveTypes.SafeArea:
			WinConditions.Add(new EndGameCondition_TargetArea());
			break;
		case MasterData_Quest_Mission.ObjectiveTypes.Survive:
			WinConditions.Add(new EndGameCondition_Timer(mission.value1, EndGameCondition_Timer.TimerDesign.Survive));
			break;
		case MasterData_Quest_Mission.ObjectiveTypes.ItemCollection:
			WinConditions.Add(new EndGameCondition_Item(mission.value1));
			break;
		}
		// This is reached for objective types not listed above, and adding extermination gives
		// CheckWin something to test.
		if (WinConditions.Count == 0 && LoseConditions.Count == 0)
		{
			Debug.LogError("NO END GAME CONDITIONS SET !");
			WinConditions.Add(new EndGameCondition_Extermination());
		}
	}

	private void InitializeEndGameConditions()
	{
		MasterData_Quest_Mission mission = null;
		if (MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel.SelectedQuest != null)
		{
			mission = MonoSingleton<WebModelData>.GetInstance.MasterData.QuestMissions.GetMissionForMissionID(MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel.SelectedQuest.main_mission_id);
		}
		InitializeConditionsFromMission(mission);
	}

	private void OnPhaseChange(BattlePhaseManager.States newPhase)
	{
		if (newPhase == BattlePhaseManager.States.Battle)
		{
			WinConditions.ForEach(delegate(AEndGameCondition x)
			{
				x.OnLevelLoaded();
			});
			LoseConditions.ForEach(delegate(AEndGameCondition x)
			{
				x.OnLevelLoaded();
			});
			onEnterBattle();
		}
	}

	private void onEnterBattle()
	{
		CheckEndGame = true;
		base.enabled = true;
	}

	private void endGame()
	{
		// Clearing both stops further checks until the Battle phase is entered again.
		base.enabled = false;
		CheckEndGame = false;
	}

	[ContextMenu("Force WIN")]
	public void setWin()
	{
		endGame();
		SimpleSingleton<BattlePhaseManager>.GetInstance.SetWin();
	}

	[ContextMenu("Force LOSE")]
	public void setLose()
	{
		endGame();
		SimpleSingleton<BattlePhaseManager>.GetInstance.SetLose();
	}

	private void Update()
	{
		if (!MonoSingleton<WorldManager>.GetInstance.IsReady)
		{
			return;
		}
		if (SimpleSingleton<BattlePhaseManager>.GetInstance.IsInBattle && CheckEndGame)
		{
			LoseConditions.ForEach(delegate(AEndGameCondition x)
			{
				x.Update();
			});
			WinConditions.ForEach(delegate(AEndGameCondition x)
			{
				x.Update();
			});
			if (NetworkManager.IsMasterClient && !SimpleSingleton<BattleNetworkManager>.GetInstance.ChangedMasterClient)
			{
				// Win is tested first, so if both hold in the same frame the result is a win.
				if (CheckWin)
				{
					setWin();
				}
				else if (CheckLose)
				{
					setLose();
				}
			}
		}
	}
}
