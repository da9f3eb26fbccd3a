// The battle scene, fighter and model prefabs that Unity's scene and prefab files would hold, built in code.
using System;
using System.Collections.Generic;
using Models;
using UnityEngine;

public static class BattleHost
{
	static readonly Type[] FighterComponents =
	{
		typeof(EntityController), typeof(EntityCharacteristicsController), typeof(EntityDeathController), typeof(EntityAbilityController),
		typeof(EntityAnimationController), typeof(AttackTriggerArea), typeof(EntityAttackController), typeof(EntitySkillController),
		typeof(EntityChargeController), typeof(EntityDodgeController), typeof(EntityGuardController), typeof(EntityKnockbackController),
		typeof(EntityLocomotionController), typeof(EntityDestinationController), typeof(EntityTargetController), typeof(EntityColorController),
		typeof(EntityVoiceController), typeof(EntityModelLoader), typeof(EntityFXController), typeof(EntityPassiveEffectController),
		typeof(EntityNetworkController), typeof(EntityNetworkReceiver)
	};

	public const int ArcherModelId = 103;

	// An attack prefab: a hitbox that damages, staggers and shakes the camera.
	public static AAttack BuildHitBoxPrefab(string name, float damageFactor)
	{
		GameObject attack = EngineLoop.NewPrefab(name, typeof(Attack_HitBox), typeof(HitEffect_Damage), typeof(HitEffect_Knockback), typeof(HitEffect_CameraShake));
		attack.GetComponent<HitEffect_Damage>().DamageFactor = damageFactor;
		attack.GetComponent<HitEffect_Damage>().HitType = BattleSoundManager.HitTypes.Slash;
		attack.GetComponent<HitEffect_Damage>().FXPrefab_Normal = NewFX(name + "_HitFX", 0.5f);
		attack.GetComponent<HitEffect_Damage>().FXPrefab_Critical = NewFX(name + "_CriticalFX", 0.5f);
		return attack.GetComponent<AAttack>();
	}

	// An effect prefab (no art) that lasts that long, 0 until stopped.
	public static AFXController NewFX(string name, float duration)
	{
		AFXController fx = EngineLoop.NewPrefab(name, typeof(FXController_Simple)).GetComponent<AFXController>();
		fx.Duration = duration;
		return fx;
	}

	// An attack prefab of three shots, one every 0.2 s, that each damage what they reach.
	static AAttack BuildProjectilePrefab(string name, float damageFactor)
	{
		GameObject attack = EngineLoop.NewPrefab(name, typeof(Attack_Projectile), typeof(HitEffect_Damage));
		Attack_Projectile projectile = attack.GetComponent<Attack_Projectile>();
		projectile.ProjectilePrefab = EngineLoop.NewPrefab(name + "_Shot", typeof(Projectile_Simple)).GetComponent<AProjectile>();
		projectile.ProjectilePerAttack = 3;
		projectile.DelayBetweenProjectile = 0.2f;
		attack.GetComponent<HitEffect_Damage>().DamageFactor = damageFactor;
		attack.GetComponent<HitEffect_Damage>().FXPrefab_Normal = NewFX(name + "_HitFX", 0.5f);
		return projectile;
	}

	static AAttack WithCutIn(AAttack attack, BattleCutInManager.BattleCutIns cutIn)
	{
		attack.gameObject.AddComponent<HitEffect_CutIn>().cutIn = cutIn;
		return attack;
	}

	// A placeholder model (no art) with the fighters' animator controller: state lengths, the clips' events,
	// the exits back to locomotion and the behaviours on the state machines; and its attacks.
	public static GameObject BuildModelPrefab(string name)
	{
		GameObject model = EngineLoop.NewPrefab(name, typeof(Animator), typeof(AnimatorEventDispatcher), typeof(ModelInfos));
		Animator animator = model.GetComponent<Animator>();
		animator.SetDefaultState(EntityAnimationController.LocomotionState);
		foreach (string machine in new[] { "Attack", "Skill", "SwipeAction", "Knockback" }) {
			animator.AddExitTransition(machine, EntityAnimationController.LocomotionState);
		}
		for (int i = 1; i <= 3; i++) {
			State(animator, string.Format(EntityAttackController.ComboStateFormat, i), 0.6f, "Attack", 0.4f, "AllowCommandOverride", 0.7f);
			State(animator, string.Format(EntityAttackController.ChargeStateFormat, i), 0.8f, "Attack", 0.5f);
		}
		for (int i = 1; i <= 2; i++) {
			State(animator, string.Format(EntitySkillController.SkillStateFormat, i), 1f, "Skill", 0.5f, "AllowCommandOverride", 0.8f);
		}
		State(animator, EntityDodgeController.DodgeState, 0.4f, "AllowCommandOverride", 0.7f);
		State(animator, EntityKnockbackController.FlinchState, 0.3f);
		State(animator, EntityKnockbackController.KnockbackState, 0.6f);
		State(animator, EntityDeathController.DeadState, 1f);
		animator.AddBehaviour<AnimatorAttackBehaviour>("Attack");
		animator.AddBehaviour<AnimatorSkillBehaviour>("Skill");
		animator.AddBehaviour<AnimatorSwipeActionBehaviour>("SwipeAction");
		animator.AddBehaviour<AnimatorKnockBackBehaviour>("Knockback");
		animator.AddBehaviour<AnimatorLocomotionBehaviour>(EntityAnimationController.LocomotionState);

		AttackHolder holder = GameHost.Child(model, "Attacks", typeof(AttackHolder)).GetComponent<AttackHolder>();
		AAttack combo = BuildHitBoxPrefab(name + "_Combo", 1f);
		holder.Attack_Combo_01 = holder.Attack_Combo_02 = holder.Attack_Combo_03 = combo;
		holder.Attack_Charge_01 = holder.Attack_Charge_02 = BuildHitBoxPrefab(name + "_Charge", 2f);
		holder.Attack_Charge_03 = WithCutIn(BuildHitBoxPrefab(name + "_FullCharge", 2f), BattleCutInManager.BattleCutIns.ChargeAttack);
		holder.Attack_Skill_01 = holder.Attack_Skill_02 = WithCutIn(BuildHitBoxPrefab(name + "_Skill", 3f), BattleCutInManager.BattleCutIns.Skill);

		ModelInfos infos = model.GetComponent<ModelInfos>();
		infos.Animator = animator;
		infos.AttackHolder = holder;
		return model;
	}

	static void State(Animator animator, string state, float length, params object[] events)
	{
		animator.SetStateLength(state, length);
		for (int i = 0; i < events.Length; i += 2) {
			animator.AddEvent(state, (float)events[i + 1], (string)events[i]);
		}
	}

	// A fighter's container: loader, orders and the player's input beside it, the fighter with its controllers
	// as its child, falling back on the given model.
	public static EntityContainer BuildFighterPrefab(string name, GameObject defaultModel)
	{
		GameObject root = EngineLoop.NewPrefab(name, typeof(EntityContainer), typeof(EntityLoader), typeof(EntityCommandController), typeof(EntityContainer_Input), typeof(EntityInput_Player));
		EntityInput_Player input = root.GetComponent<EntityInput_Player>();
		input.enabled = false;
		root.GetComponent<EntityContainer_Input>().PlayerInput = input;
		GameObject entity = GameHost.Child(root, "Entity", FighterComponents);
		entity.GetComponent<EntityModelLoader>().DefaultModel = defaultModel;
		return root.GetComponent<EntityContainer>();
	}

	// The battle scene's managers with the drops' prefab, camera, enemy loader and spawn points (the player's at the origin, the enemy's ahead).
	public static void BuildScene()
	{
		GameObject managers = new GameObject("BattleManagers", typeof(BattlePhaseManager), typeof(PlayerManager), typeof(EnemyManager), typeof(DamageManager),
			typeof(BattleFXManager), typeof(BattleStatisticsManager), typeof(BattleCutInManager), typeof(BattleSoundManager),
			typeof(BattleGameManager), typeof(InputManager), typeof(BattleDebugUIController), typeof(BattleDropManager));
		managers.GetComponent<BattleDropManager>().DropObjectPrefab = EngineLoop.NewPrefab("Drop", typeof(BattleDropObject)).GetComponent<BattleDropObject>();
		new GameObject("BattleCamera", typeof(BattleCameraController), typeof(Camera));
		BuildCommonFX();
		BuildBattleUI();
		BuildArcherModel();
		PlayerManager players = PlayerManager.GetInstance;
		players.PlayerEntityContainerPrefab = BuildFighterPrefab("Fighter", BuildModelPrefab("FighterModel"));
		EnemyLoader loader = new GameObject("EnemyLoader", typeof(NetworkEnemyLoader)).AddComponent<EnemyLoader>();
		loader.EnemyEntityContainerPrefab = players.PlayerEntityContainerPrefab;
		loader.EnemyHolder = loader.transform;
		players.SpawnPoints.Add(new GameObject("PlayerSpawn").transform);
		Transform enemySpawn = new GameObject("EnemySpawn").transform;
		enemySpawn.position = new Vector3(0f, 0f, 6f);
		enemySpawn.forward = -Vector3.forward;
		players.SpawnPoints.Add(enemySpawn);
	}

	// Chika the archer's model: her combo shoots.
	static void BuildArcherModel()
	{
		GameObject model = BuildModelPrefab("ArcherModel");
		AttackHolder holder = model.GetComponent<ModelInfos>().AttackHolder;
		holder.Attack_Combo_01 = holder.Attack_Combo_02 = holder.Attack_Combo_03 = BuildProjectilePrefab("ArcherModel_Shots", 0.4f);
		EngineLoop.RegisterResource(string.Format(EntityModelLoader.ModelPathFormat, ArcherModelId), model);
	}

	// The battle's common effects: guard hits and switches play briefly, status effects loop until stopped.
	static void BuildCommonFX()
	{
		foreach (BattleFXManager.CommonFXTypes type in Enum.GetValues(typeof(BattleFXManager.CommonFXTypes))) {
			if (type != BattleFXManager.CommonFXTypes.None) {
				float duration = type == BattleFXManager.CommonFXTypes.GuardHit || type == BattleFXManager.CommonFXTypes.PlayerSwitch ? 0.5f : 0f;
				BattleFXManager.GetInstance.CommonFXs.Add(new BattleFXManager.CommonFX { Type = type, Prefab = NewFX("FX_" + type, duration) });
			}
		}
	}

	// The battle screen's controls: two skill buttons, switch, chain change, the input mode and the continue.
	static void BuildBattleUI()
	{
		GameObject screen = new GameObject("BattleUI", typeof(RectTransform), typeof(Canvas));
		BattleUIController ui = screen.AddComponent<BattleUIController>();
		ui.SkillButtons = new[] { UIButton(screen, "Skill01"), UIButton(screen, "Skill02") };
		ui.SwitchButton = UIButton(screen, "Switch");
		ui.ChainChangeButton = UIButton(screen, "ChainChange");
		ui.InputModeContainer = UIButton(screen, "InputMode").gameObject;
		ui.ContinueButton = UIButton(screen, "Continue");
	}

	static UnityEngine.UI.Button UIButton(GameObject parent, string name)
	{
		return GameHost.Child(parent, name, typeof(RectTransform), typeof(UnityEngine.UI.Image), typeof(UnityEngine.UI.Button)).GetComponent<UnityEngine.UI.Button>();
	}

	// A tap on a control of the battle screen, as the player does.
	public static void Tap(GameObject control)
	{
		EngineLoop.Tap(control);
		EngineLoop.Step(GameHost.FrameTime);
	}

	// The player turns the battle to automatic fighting on the input mode control.
	public static void TapAutomatic()
	{
		if (BattleGameManager.GetInstance.CurrentInputType == BattleGameManager.PlayerInputTypes.Manual) {
			Tap(BattleUIController.GetInstance.InputModeContainer);
		}
		Debug.Log("Host: the player fights in " + BattleGameManager.GetInstance.CurrentInputType + " mode");
	}

	// An essential enemy at a spawn point, spawned asleep by the scene's enemy loader and woken.
	public static EntityContainer SpawnEnemy(BattleCharacterModel model, Transform spawnPoint)
	{
		EntityContainer enemy = EnemyLoader.GetInstance.SpawnEnemy(model, true).GetResult();
		enemy.Loader.SetSpawnPoint(spawnPoint);
		EnemyManager.GetInstance.AddSleepingEnemy(enemy);
		EnemyLoader.GetInstance.ActivateEnemy(enemy);
		return enemy;
	}

	// Names the fighter after its card and logs each hit it takes and its fall.
	public static void LogFighter(AEntityContainer container)
	{
		EntityController entity = container.Entity;
		string name = container.name = entity.ModelCharacter.MasterCard != null ? entity.ModelCharacter.MasterCard.card_name : "Enemy " + entity.ModelCharacter.data_id;
		entity.CharacteristicsController.OnReceiveDamage += (from, damage, critical, guarded) =>
			Debug.Log("Battle: " + (from != null ? from.Container.name : "an effect") + " hits " + name + " for " + damage
				+ (critical ? " (critical)" : "") + (guarded ? " (guarded)" : "") + ", HP " + entity.CharacteristicsController.CurrHP + "/" + entity.CharacteristicsController.MaxHP);
		entity.DeathController.OnDeath += () => Debug.Log("Battle: " + name + " falls");
	}
}
