using System;
using System.Collections.Generic;
using Models;
using UnityEngine;
using Xunit;

[Collection("World")]
public class BattleFlowTests : WorldTest
{
	readonly GameServer server = new GameServer();

	public BattleFlowTests()
	{
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Start());
		GameHost.Boot();
		DataHost.Boot();
	}

	public override void Dispose()
	{
		server.Stop();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
		base.Dispose();
	}

	static MasterDataContainer MasterData { get { return WebModelData.GetInstance.MasterData; } }
	static CurrentQuestModel Quest { get { return WebModelData.GetInstance.CurrentQuestModel; } }

	static List<ASubMission> JudgeSubMissionsOf(int questId)
	{
		Quest.SelectedQuest = MasterData.Quests.GetQuestForID(questId);
		new GameObject("Battle", typeof(BattlePhaseManager), typeof(BattleStatisticsManager), typeof(BattleDropManager), typeof(BattleSubMissionManager));
		BattlePhaseManager.GetInstance.ChangePhase(BattlePhaseManager.States.Battle);
		return BattleSubMissionManager.GetInstance.subMissions;
	}

	// Quest 3: defeat every enemy, find a treasure, clear within 180 s.
	[Fact]
	public void TheQuestsSubMissionsAreJudgedFromTheBattle()
	{
		List<ASubMission> subMissions = JudgeSubMissionsOf(3);
		Func<bool[]> judge = () => subMissions.ConvertAll(x => x.IsSuccess()).ToArray();
		Assert.Equal(new[] { true, false, true }, judge());

		BattleDropManager.GetInstance.ObtainDrop(MasterData.DropObjects.DropObjects[0], false);
		EngineLoop.RunFrames(181 * 30, GameHost.FrameTime);
		Assert.Equal(new[] { true, true, false }, judge());
	}

	[Fact]
	public void AnUnknownSubMissionTypeIsSkipped()
	{
		MasterData.QuestSubMissions.SubMissions.Add(new MasterData_Quest_SubMission { sub_mission_id = 50, type = 5 });
		MasterData.Quests.GetQuestForID(3).sub_mission_id_1 = 50;

		Assert.Equal(new[] { 2, 3 }, JudgeSubMissionsOf(3).ConvertAll(x => x.Index));
	}
}
