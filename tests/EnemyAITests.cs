/*
 * Tests enemy AI: spawning, walking up to the hero and attacking, a map's state machine driving a
 * locked door, and behaviour-tree actions and conditions run directly. StartBattle builds the
 * battle and AI scenes, adds the enemy's master row and spawns a one-hero deck whose active player
 * is returned. That hero is the enemy's target or, stored under MarbleAction.SelfName on a
 * blackboard, the self a node acts for. Nodes run through ExecuteAction or CheckCondition, with
 * the same blackboard passed for both arguments.
 */
using System.Collections.Generic;
using Models;
using NodeCanvas.Framework;
using UnityEngine;
using Xunit;

[Collection("World")]
public class EnemyAITests : WorldTest
{
	/// <summary>
	/// Used as both the enemy id and the model id of the enemy row.
	/// </summary>
	const int EnemyModelId = 201;

	static BattleCharacterModel Model(int modelId)
	{
		// Equal minimum and maximum stats leave no spread between levels: 100 HP and 10 attack.
		return new EnemyCharacterModel(new MasterData_Enemy { enemy_id = modelId, model_id = modelId, max_level = 1, min_hp = 100, max_hp = 100, min_atk = 10, max_atk = 10, poise = 10 }, 1);
	}

	// The battle scene with one hero at the origin, the enemy side with the start's tree, and the enemy's row.
	static AEntityContainer StartBattle()
	{
		BattleHost.BuildScene();
		AIHost.BuildScene(EnemyModelId);
		// Adding the row lets spawn points with this model id find an enemy model; id 999 has no
		// row and fails below.
		WebModelData.GetInstance.MasterData.Enemies.Enemies.Add(((EnemyCharacterModel)Model(EnemyModelId)).Enemy);
		return PlayerManager.GetInstance.SpawnDeck(new List<BattleCharacterModel> { Model(1) }, 0, true).ActivePlayer;
	}

	static SpawnPoint_Enemy NewSpawnPoint(int modelId, Vector3 position)
	{
		SpawnPoint_Enemy point = new GameObject("Spawn").AddComponent<SpawnPoint_Enemy>();
		point.ModelId = modelId;
		point.transform.position = position;
		return point;
	}

	[Fact]
	public void AnEnemyWalksUpToTheHeroBlinksAndAttacks()
	{
		AEntityContainer hero = StartBattle();
		SpawnPoint_Enemy point = NewSpawnPoint(EnemyModelId, new Vector3(0f, 0f, 8f));
		point.Spawn();
		Run(() => point.IsSpawned);
		EntityController enemy = point.Enemy.Entity;
		bool blinked = false;
		// The |= keeps a colour change seen on any earlier frame, so the blink still counts if the
		// colour is back to black when the attack begins.
		Run(() => (blinked |= enemy.ColorController.CurrentColor != Color.black) && enemy.AttackController.State == AttackTriggerArea.AttackState.Attacking);
		// The enemy stopped within 1.5 units of the hero before attacking.
		Assert.InRange((enemy.LocalTransform.position - hero.Entity.LocalTransform.position).magnitude, 0f, 1.5f);
		// The enemy's tree stored the hero as its TargetEntity.
		Assert.Same(hero, point.Enemy.GetComponentInChildren<Blackboard>().GetValue<AEntityContainer>("TargetEntity"));
	}

	// The map's state machine waits for the battle, locks the door and spawns the enemy, and unlocks once it is down.
	[Fact]
	public void TheLevelDesignSpawnsTheEnemyBehindALockedDoor()
	{
		StartBattle();
		EngineLoop.RegisterResource(BattleMapLoader.MapResourceFolder + "Arena", AIHost.NewLevelMap("Arena", EnemyModelId));
		new GameObject("Overrider").AddComponent<BattleMapOverrider>().BattleMapNames.Add("Arena");
		BattleMapLoader maps = new GameObject("Maps").AddComponent<BattleMapLoader>();
		WallElement door = maps.CurrentMap.GetComponentInChildren<WallElement>();
		SpawnPoint_Enemy point = maps.CurrentMap.GetComponentInChildren<SpawnPoint_Enemy>();
		// Five frames outside the battle phase leave the door open and the enemy unspawned.
		EngineLoop.RunFrames(5, GameHost.FrameTime);
		Assert.False(door.IsLocked || point.IsSpawned);

		// Entering the battle phase lets the state machine lock the door and spawn the enemy.
		BattlePhaseManager.GetInstance.ChangePhase(BattlePhaseManager.States.Battle);
		Run(() => point.IsSpawned);
		Assert.True(door.IsLocked);
		point.Enemy.Entity.DeathController.Kill(false, Vector3.zero);
		// Killing the spawned enemy unlocks the door.
		Run(() => !door.IsLocked);
	}

	[Fact]
	public void ANodeWhoseSelfCannotActEndsAsFailed()
	{
		AEntityContainer hero = StartBattle();
		Blackboard board = new GameObject("Board").AddComponent<Blackboard>();
		board.SetValue(MarbleAction.SelfName, hero);
		hero.Entity.DeathController.Kill(false, Vector3.zero);
		// Its self is dead, so the blink action fails at once.
		Assert.Equal(Status.Failure, new BlinkColor().ExecuteAction(board, board));
	}

	// MoveToTarget runs on through None (its start) and InProgress (walking), and ends once within range.
	[Fact]
	public void NoneAndInProgressKeepANodeRunning()
	{
		AEntityContainer hero = StartBattle();
		Blackboard board = new GameObject("Board").AddComponent<Blackboard>();
		board.SetValue(MarbleAction.SelfName, hero);
		// Target is left empty so the node walks to TargetTransform. The goal is at x = 3 with a
		// range of 1, so walking should stop between x = 2 and x = 3.
		MoveToTarget move = new MoveToTarget { Target = new BBParameter<AEntityContainer>(), TargetTransform = new GameObject("Goal").transform, Range = 1f };
		move.TargetTransform.value.position = new Vector3(3f, 0f, 0f);
		// The first call starts the walk and still reports Running.
		Assert.Equal(Status.Running, move.ExecuteAction(board, board));
		Status status = Status.Running;
		// Each frame calls the node again and keeps its status, until it stops being Running.
		Run(() => (status = move.ExecuteAction(board, board)) != Status.Running);
		Assert.Equal(Status.Success, status);
		Assert.InRange(hero.Entity.LocalTransform.position.x, 2f, 3f);
	}

	[Fact]
	public void ADeadTargetIsNotValid()
	{
		AEntityContainer hero = StartBattle();
		Blackboard board = new GameObject("Board").AddComponent<Blackboard>();
		IsTargetEntityValid isValid = new IsTargetEntityValid { Target = hero };
		// The same hero is a valid target while alive and not after being killed.
		Assert.True(isValid.CheckCondition(board, board));
		hero.Entity.DeathController.Kill(false, Vector3.zero);
		Assert.False(isValid.CheckCondition(board, board));
	}

	// From eye height a body in clear view is seen, up to the greatest distance.
	[Fact]
	public void ABodyInViewIsInLineOfSightUpToTheDistance()
	{
		AEntityContainer hero = StartBattle();
		Blackboard board = new GameObject("Board").AddComponent<Blackboard>();
		board.SetValue(MarbleAction.SelfName, hero);
		Collider body = new GameObject("Body").AddComponent<Collider>();
		// The collider is 2 units tall with its centre at height 1, spanning heights 0 to 2, so a
		// ray from the 1.5 eye height meets it.
		body.center = Vector3.up;
		body.size = new Vector3(1f, 2f, 1f);
		IsInLineOfSight sight = new IsInLineOfSight { Target = body.transform, HeightOffset = 1.5f, MaxDistance = 5f };
		body.transform.position = new Vector3(0f, 0f, 4f);
		// At 4 units the body is within the 5-unit limit and seen; at 8 units it is beyond it and
		// not.
		Assert.True(sight.CheckCondition(board, board));
		body.transform.position = new Vector3(0f, 0f, 8f);
		Assert.False(sight.CheckCondition(board, board));
	}

	[Fact]
	public void IsEnemyDeadSucceedsOnceThenStaysFalse()
	{
		StartBattle();
		SpawnPoint_Enemy point = NewSpawnPoint(EnemyModelId, Vector3.forward);
		Blackboard board = new GameObject("Board").AddComponent<Blackboard>();
		// The condition watches the spawn point's transform, which has no enemy before Spawn.
		IsEnemyDead isDead = new IsEnemyDead { Enemy = point.transform };
		Assert.False(isDead.CheckCondition(board, board));
		point.Spawn();
		Run(() => point.IsSpawned);
		point.Enemy.Entity.DeathController.Kill(false, Vector3.zero);
		Assert.True(isDead.CheckCondition(board, board));
		// The first check after the kill succeeds and the next one is false, so the death is
		// reported only once.
		Assert.False(isDead.CheckCondition(board, board));
	}

	[Fact]
	public void ASpawnWithNoEnemyModelGivesNullAndLogsTheError()
	{
		StartBattle();
		new GameObject("Maps").AddComponent<BattleMapLoader>();
		// Model id 999 has no enemy row, so spawning returns null and logs the error.
		Assert.Null(EnemyLoader.GetInstance.SpawnEnemy(NewSpawnPoint(999, Vector3.zero)));
		Assert.Contains(Debug.Logs, x => x.StartsWith("[Error] No enemy character model for ID : 999"));
	}
}
