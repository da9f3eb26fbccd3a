/*
 * Tests the battle core directly rather than through the UI. Each test builds the battle scene
 * with a deck made from inline cards and one idle enemy. It then queues orders for the active
 * fighter, sets touches, calls the damage manager or fires attacks from a holder prefab, and steps
 * the engine loop to check HP, positions, effects and state. Hero and Orders follow the deck's
 * active player, so after a switch they name the new fighter.
 */
using System.Collections.Generic;
using Models;
using UnityEngine;
using Xunit;

[Collection("World")]
public class BattleCoreTests : WorldTest
{
	// Holds its order until something overrides it.
	class HoldCommand : AEntityCommand
	{
		public override ActionResult ExecuteCommand(EntityController entity, CommandParameters param) { return ActionResult.InProgress; }
	}

	/// <summary>
	/// Maps Guard, Attack and UnlockState, keyed by the PlayerActions value cast to int, to
	/// HoldCommand, so a Guard stays current until another order replaces it.
	/// </summary>
	class HoldInput : AEntityInput
	{
		readonly Dictionary<int, AEntityCommand> commands = new Dictionary<int, AEntityCommand>
		{
			{ (int)EntityCommandController.PlayerActions.Guard, new HoldCommand() },
			{ (int)EntityCommandController.PlayerActions.Attack, new HoldCommand() },
			{ (int)EntityCommandController.PlayerActions.UnlockState, new HoldCommand() }
		};
		public override Dictionary<int, AEntityCommand> EntityCommands { get { return commands; } }
	}

	/// <summary>
	/// Set by Battle, which every test calls first.
	/// </summary>
	PlayerDeck deck;
	EntityContainer enemy;

	EntityController Hero { get { return deck.ActivePlayer.Entity; } }
	EntityCommandController Orders { get { return deck.ActivePlayer.Input.Input.CommandController; } }
	static DamageManager Damage { get { return DamageManager.GetInstance; } }

	/// <summary>
	/// Every stat has the same min and max, so the values given are the ones the fighter starts
	/// with, as the HP checks of 500 and 400 show. Element defaults to 1 and crit rate to 0, and
	/// the id serves as card, character and model id alike.
	/// </summary>
	static MasterData_Card Card(int id, int hp, int atk, int def, int element = 1, int crit = 0)
	{
		return new MasterData_Card { card_id = id, character_id = id, model_id = id, max_level = 1, min_hp = hp, max_hp = hp, min_atk = atk, max_atk = atk, min_def = def, max_def = def, min_sp = 100, max_sp = 100, element_id = element, critical_rate = crit, poise = 100 };
	}

	// The battle scene in its Battle phase with a deck of the given cards at the origin and an idle enemy 6 m ahead.
	void Battle(params MasterData_Card[] cards)
	{
		BattleHost.BuildScene();
		List<BattleCharacterModel> models = new List<BattleCharacterModel>();
		foreach (MasterData_Card card in cards) {
			models.Add(new PlayerCharacterModel(card, 1, 1));
		}
		deck = PlayerManager.GetInstance.SpawnDeck(models, 0, true);
		// The enemy's 1000 HP is what the damage checks count down from, and its poise of 1 is
		// what the knockback test expects to find afterwards.
		MasterData_Enemy row = new MasterData_Enemy { enemy_id = 9, model_id = 9, max_level = 1, min_hp = 1000, max_hp = 1000, min_atk = 50, max_atk = 50, min_def = 10, max_def = 10, element_id = 1, poise = 1 };
		// The knockback bound z > 6.3 and the archer test's 5.9 bound are measured against where
		// this spawn point puts the enemy.
		enemy = BattleHost.SpawnEnemy(new EnemyCharacterModel(row, 1), PlayerManager.GetInstance.GetSpawnPoint(1));
		// The phase change plus one stepped frame put the fight in its Battle phase before any
		// test sends orders.
		BattlePhaseManager.GetInstance.ChangePhase(BattlePhaseManager.States.Battle);
		EngineLoop.Step(GameHost.FrameTime);
	}

	/// <summary>
	/// Passes a direction as an order's Vector3 parameter: Guard faces forward toward the enemy,
	/// Dodge gets the backward direction.
	/// </summary>
	static AEntityCommand.CommandParameters Toward(Vector3 direction)
	{
		return new AEntityCommand.CommandParameters { Vector3Param = direction };
	}

	static int HP(EntityController entity) { return entity.CharacteristicsController.CurrHP; }

	/// <summary>
	/// Builds a holder prefab with the attack in its Attack_Skill_05 slot and instantiates it under
	/// the owner's transform; tests then fetch the attack with GetAttackForType.
	/// </summary>
	static AttackHolder Holder(EntityController owner, AAttack attack)
	{
		GameObject prefab = EngineLoop.NewPrefab("Holder", typeof(AttackHolder));
		prefab.GetComponent<AttackHolder>().Attack_Skill_05 = attack;
		return Object.Instantiate(prefab, owner.LocalTransform).GetComponent<AttackHolder>();
	}

	[Fact]
	public void AttackOrderWalksToTheEnemyHitsItAndEndsWithTheCombo()
	{
		Battle(Card(1, 500, 200, 50));
		Orders.AddCommand(EntityCommandController.PlayerActions.Attack);

		// The hero starts at the origin with the enemy ahead on z, so a position past z 3 at the
		// first hit shows it walked there.
		Run(() => HP(enemy.Entity) < 1000, 300);
		Assert.True(Hero.LocalTransform.position.z > 3f);
		Assert.Equal(Hero.TargetController.Target, enemy.Entity);
		// The attack state machine's exit (AnimatorAttackBehaviour) ends the order.
		Run(() => !Orders.HasCommand, 60);
		Assert.Equal(0, Hero.AttackController.ComboIndex);
		// An order removed mid-attack ends the attack, which then locks the fighter no more.
		Orders.AddCommand(EntityCommandController.PlayerActions.Attack);
		Run(() => Hero.AttackController.State == AttackTriggerArea.AttackState.Attacking, 60);
		Orders.ClearCommands();
		Assert.False(Hero.IsInLockState);
	}

	/// <summary>
	/// Sets the same touch at (100, 100) with the given phase on each of frames frames, stepping
	/// one frame each time; the default of one frame makes a Began then Ended pair a tap.
	/// </summary>
	static void Touch(TouchPhase phase, int frames = 1)
	{
		for (int i = 0; i < frames; i++) {
			EngineLoop.SetTouches(new Touch { position = new Vector2(100f, 100f), phase = phase });
			EngineLoop.Step(GameHost.FrameTime);
		}
	}

	/// <summary>
	/// A one-frame begin and end queues an Attack. Holding Stationary for 40 frames starts
	/// charging, and the release leaves the attack controller in Charging.
	/// </summary>
	[Fact]
	public void TouchesBecomeOrders()
	{
		Battle(Card(1, 500, 200, 50));
		Touch(TouchPhase.Began);
		Touch(TouchPhase.Ended);
		Assert.Equal(EntityCommandController.PlayerActions.Attack, Orders.Commands[0].playerAction);
		Orders.ClearCommands();

		Touch(TouchPhase.Began);
		Touch(TouchPhase.Stationary, 40);
		Assert.True(Hero.ChargeController.IsCharging);
		Touch(TouchPhase.Ended);
		Assert.Equal(AttackTriggerArea.AttackState.Charging, Hero.AttackController.State);
	}

	/// <summary>
	/// DoAttack applies the 30 absolute damage (1000 to 970) and the force-4 knockback at once. By
	/// the time the knockback is over, the enemy has been pushed past z 6.3 and its poise is still
	/// 1.
	/// </summary>
	[Fact]
	public void PooledHitBoxDamagesAndKnocksBackUntilTheAnimatorEndsTheReaction()
	{
		Battle(Card(1, 500, 200, 50));
		GameObject blast = EngineLoop.NewPrefab("Blast", typeof(Attack_HitBox), typeof(HitEffect_DamageAbsolute), typeof(HitEffect_Knockback));
		blast.GetComponent<HitEffect_DamageAbsolute>().DamageValue = 30;
		blast.GetComponent<HitEffect_Knockback>().KnockbackForce = 4f;
		AAttack attack = Holder(Hero, blast.GetComponent<AAttack>()).GetAttackForType(AttackHolder.AttackTypes.Attack_Skill_05);

		attack.DoAttack(Hero, new List<EntityController> { enemy.Entity });

		Assert.Equal(970, HP(enemy.Entity));
		Assert.True(enemy.Entity.KnockbackController.IsInKnockback);
		Run(() => !enemy.Entity.KnockbackController.IsInKnockback, 60);
		Assert.True(enemy.Entity.LocalTransform.position.z > 6.3f);
		Assert.Equal(1, enemy.Entity.CharacteristicsController.CurrPOISE);
	}

	/// <summary>
	/// Three projectiles 0.2 s apart, each dealing 5, take the enemy from 1000 to 985; the exact
	/// equality shows no extra hit landed.
	/// </summary>
	[Fact]
	public void ProjectileWavesEachLandOnTheTarget()
	{
		Battle(Card(1, 500, 200, 50));
		GameObject shots = EngineLoop.NewPrefab("Shots", typeof(Attack_Projectile), typeof(HitEffect_DamageAbsolute));
		Attack_Projectile projectiles = shots.GetComponent<Attack_Projectile>();
		projectiles.ProjectilePrefab = EngineLoop.NewPrefab("Shot", typeof(Projectile_Simple)).GetComponent<AProjectile>();
		projectiles.ProjectilePerAttack = 3;
		projectiles.DelayBetweenProjectile = 0.2f;
		shots.GetComponent<HitEffect_DamageAbsolute>().DamageValue = 5;
		AAttack attack = Holder(Hero, projectiles).GetAttackForType(AttackHolder.AttackTypes.Attack_Skill_05);

		attack.DoAttack(Hero, new List<EntityController> { enemy.Entity });

		Run(() => HP(enemy.Entity) <= 985, 90);
		Assert.Equal(985, HP(enemy.Entity));
		// A second attack that finds nobody while the first volley waits leaves that volley on its target.
		attack.DoAttack(Hero, new List<EntityController> { enemy.Entity });
		attack.DoAttack(Hero, new List<EntityController>());
		Run(() => HP(enemy.Entity) <= 970, 90);
	}

	/// <summary>
	/// The archer's combo, started by a screen tap, spawns a projectile. The first one found must
	/// lie between the hero and z 5.9, short of the enemy, while HP is still 1000, and it must land
	/// within 30 frames.
	/// </summary>
	[Fact]
	public void TheArchersComboShotsFlyToTheEnemyAndHitIt()
	{
		Battle(Card(BattleHost.ArcherModelId, 500, 200, 50));
		Touch(TouchPhase.Began);
		Touch(TouchPhase.Ended);

		Run(() => Object.FindObjectsOfType<Projectile_Simple>().Length > 0, 300);
		Assert.InRange(Object.FindObjectsOfType<Projectile_Simple>()[0].transform.position.z, Hero.LocalTransform.position.z, 5.9f);
		Assert.Equal(1000, HP(enemy.Entity));
		Run(() => HP(enemy.Entity) < 1000, 30);
	}

	/// <summary>
	/// Counts effect controllers in the scene whose object name starts with name, so 0 means that
	/// effect has ended or never started.
	/// </summary>
	static int PlayingFX(string name)
	{
		return System.Array.FindAll(Object.FindObjectsOfType<AFXController>(), x => x.name.StartsWith(name)).Length;
	}

	/// <summary>
	/// Four effects each run to their end before the next starts: a combo hit from a tap, and a
	/// guard hit when the enemy strikes after one touch is held while a second begins, over two
	/// frames. Then the switch effect from the switch button, and a poison lasting 2 s.
	/// </summary>
	[Fact]
	public void EffectsPlayOnAHitAGuardASwitchAndAPoisonThenEnd()
	{
		Battle(Card(1, 500, 200, 50), Card(2, 500, 200, 50));
		Touch(TouchPhase.Began);
		Touch(TouchPhase.Ended);
		Run(() => PlayingFX("FighterModel_Combo_HitFX") == 1, 300);
		Run(() => PlayingFX("FighterModel_Combo_HitFX") == 0, 20);
		Run(() => !Orders.HasCommand, 60);

		EngineLoop.SetTouches(new Touch { phase = TouchPhase.Stationary }, new Touch { phase = TouchPhase.Began });
		EngineLoop.Step(GameHost.FrameTime);
		EngineLoop.Step(GameHost.FrameTime);
		enemy.Entity.AttackController.DoHit((int)AttackHolder.AttackTypes.Attack_Combo_01);
		Assert.Equal(1, PlayingFX("FX_GuardHit"));
		Run(() => PlayingFX("FX_GuardHit") == 0 && !Orders.HasCommand, 45);

		EngineLoop.Tap(BattleUIController.GetInstance.SwitchButton.gameObject);
		EngineLoop.Step(GameHost.FrameTime);
		Assert.Equal(1, PlayingFX("FX_PlayerSwitch"));
		Run(() => PlayingFX("FX_PlayerSwitch") == 0, 20);

		Damage.DoStatusEffect(enemy.Entity, Hero, PassiveEffectData.PassiveEffects.Poison, 2f, 1f, 1f);
		Assert.Equal(1, PlayingFX("FX_Poison"));
		Run(() => PlayingFX("FX_Poison") == 0, 70);
	}

	/// <summary>
	/// Starting at z 4.5, close to the enemy, a 70-frame hold shows no cut-in yet. The release must
	/// bring the ChargeAttack cut-in within 30 frames with the enemy already hit, and the cut-in
	/// clears within 40 more.
	/// </summary>
	[Fact]
	public void AFullChargeAttackPlaysItsCutIn()
	{
		Battle(Card(1, 500, 200, 50));
		Hero.LocalTransform.position = new Vector3(0f, 0f, 4.5f);
		Touch(TouchPhase.Began);
		Touch(TouchPhase.Stationary, 70);
		Assert.Equal(BattleCutInManager.BattleCutIns.None, BattleCutInManager.GetInstance.CurrentCutIn);
		Touch(TouchPhase.Ended);

		Run(() => BattleCutInManager.GetInstance.CurrentCutIn == BattleCutInManager.BattleCutIns.ChargeAttack, 30);
		Assert.True(HP(enemy.Entity) < 1000);
		Run(() => BattleCutInManager.GetInstance.CurrentCutIn == BattleCutInManager.BattleCutIns.None, 40);
	}

	/// <summary>
	/// The expected HP, 500 - 3 * 5 - 2 * 1 = 483, counts three poison ticks of 5 and two burn
	/// ticks of 1 from these arguments. The shown list Poison, Burn, Poison means Burn displaces
	/// Poison when it arrives, and Poison is shown again once Burn expires. After 110 frames both
	/// are gone and the colour is back to black.
	/// </summary>
	[Fact]
	public void StatusEffectsTickExpireAndTheHighestPriorityOneIsShown()
	{
		Battle(Card(1, 500, 200, 50));
		List<PassiveEffectData.PassiveEffects> shown = new List<PassiveEffectData.PassiveEffects>();
		Hero.FXController.OnLaunchPassiveFX += x => shown.Add(x.EffectType);

		Damage.DoStatusEffect(enemy.Entity, Hero, PassiveEffectData.PassiveEffects.Poison, 3f, 1f, 5f);
		Damage.DoStatusEffect(enemy.Entity, Hero, PassiveEffectData.PassiveEffects.Burn, 2f, 1f, 1f);
		EngineLoop.RunFrames(110, GameHost.FrameTime);

		Assert.Equal(new[] { PassiveEffectData.PassiveEffects.Poison, PassiveEffectData.PassiveEffects.Burn, PassiveEffectData.PassiveEffects.Poison }, shown);
		Assert.Equal(500 - 3 * 5 - 2 * 1, HP(Hero));
		Assert.Empty(Hero.PassiveController.PassiveEffects);
		Assert.Equal(Color.black, Hero.ColorController.CurrentColor);
	}

	/// <summary>
	/// A Guard facing the enemy, stepped once, makes DoDamage report a guarded hit of 0 with HP
	/// still 500 and an outline on. Within 45 frames the order ends and both guard and outline are
	/// off.
	/// </summary>
	[Fact]
	public void GuardZeroesDamageAndEndsAfterItsTime()
	{
		Battle(Card(1, 500, 200, 50));
		Orders.AddCommand(EntityCommandController.PlayerActions.Guard, Toward(Vector3.forward));
		EngineLoop.Step(GameHost.FrameTime);

		DamageManager.DamageResult result = Damage.DoDamage(enemy.Entity, Hero, 1f, false);

		Assert.True(result.isGuarded);
		Assert.Equal(0, result.damageDone);
		Assert.Equal(500, HP(Hero));
		Assert.True(Hero.ColorController.HasOutline);
		Run(() => !Orders.HasCommand, 45);
		Assert.False(Hero.GuardController.IsGuarding);
		Assert.False(Hero.ColorController.HasOutline);
	}

	/// <summary>
	/// The switched-in fighter takes the first one's position (1, 0, 2) and the first is
	/// deactivated. Over 60 frames the active fighter gains no SP while the benched one regains 3
	/// to 4. Respawn then restores HP to 400 and puts the fighter back at the origin.
	/// </summary>
	[Fact]
	public void DeckSwitchesRegeneratesTheBenchAndRespawns()
	{
		Battle(Card(1, 500, 200, 50), Card(2, 400, 200, 50));
		EntityController first = Hero;
		first.LocalTransform.position = new Vector3(1f, 0f, 2f);

		Assert.True(deck.SwitchToNextPlayer());

		Assert.NotEqual(first, Hero);
		Assert.False(first.gameObject.activeSelf);
		Assert.Equal(new Vector3(1f, 0f, 2f), Hero.LocalTransform.position);
		EngineLoop.RunFrames(60, GameHost.FrameTime);
		Assert.Equal(0, Hero.CharacteristicsController.CurrSP);
		Assert.InRange(first.CharacteristicsController.CurrSP, 3, 4);

		Assert.Equal(100, Damage.DoDamageAbsolute(enemy.Entity, Hero, 100).damageDone);
		deck.Respawn();
		Assert.Equal(400, HP(Hero));
		Assert.Equal(Vector3.zero, Hero.LocalTransform.position);
	}

	[Fact]
	public void DeadFighterIsSwitchedOutAndADeadDeckIsReported()
	{
		Battle(Card(1, 500, 200, 50), Card(2, 400, 200, 50), Card(3, 300, 200, 50));
		PlayerDeck fallen = null;
		deck.OnDeckDeath += x => fallen = x;
		EntityController first = Hero;

		// 9999 absolute damage kills at once; the deck brings in the next fighter within 90 frames
		// and reports no dead deck while fighters remain.
		Assert.True(Damage.DoDamageAbsolute(enemy.Entity, first, 9999).isDead);
		Assert.True(first.DeathController.IsDead);
		Run(() => Hero != first, 90);
		Assert.Null(fallen);
		// The third falls while the first, next in order, is dead: the second takes over.
		EntityController second = Hero;
		Assert.True(deck.SwitchToNextPlayer());
		Damage.DoDamageAbsolute(enemy.Entity, Hero, 9999);
		Run(() => Hero == second, 90);
		Damage.DoDamageAbsolute(enemy.Entity, Hero, 9999);
		Run(() => fallen != null, 90);

		// Three downs are counted: the first fighter, then the third, then the second.
		Assert.True(deck.IsDead);
		Assert.False(PlayerManager.GetInstance.HasAnyValidEntity());
		Assert.Equal(3, BattleStatisticsManager.GetInstance.Statistics.UnitDown);
	}

	/// <summary>
	/// The five orders come back as Skill, Dodge, Move, then the two Attacks; the equal Attacks
	/// keep arrival order, shown by their rising CommandID.
	/// </summary>
	[Fact]
	public void QueueRunsLowerActionsFirstAndEqualOnesByArrival()
	{
		Battle(Card(1, 500, 200, 50));
		foreach (EntityCommandController.PlayerActions action in new[] { EntityCommandController.PlayerActions.Attack, EntityCommandController.PlayerActions.Dodge,
			EntityCommandController.PlayerActions.Attack, EntityCommandController.PlayerActions.Skill, EntityCommandController.PlayerActions.Move }) {
			Orders.AddCommand(action);
		}

		Assert.Equal(new[] { EntityCommandController.PlayerActions.Skill, EntityCommandController.PlayerActions.Dodge, EntityCommandController.PlayerActions.Move,
			EntityCommandController.PlayerActions.Attack, EntityCommandController.PlayerActions.Attack }, Orders.Commands.ConvertAll(x => x.playerAction));
		Assert.True(Orders.Commands[3].CommandID < Orders.Commands[4].CommandID);
	}

	/// <summary>
	/// The Dodge waits while the fighter is inactive: it is still queued after 29 frames and gone
	/// after 32. Once reactivated the fighter is still at the origin, so the expired dodge never
	/// ran.
	/// </summary>
	[Fact]
	public void BufferedOrderExpiresWhileTheFighterCannotAct()
	{
		Battle(Card(1, 500, 200, 50));
		Orders.AddCommand(EntityCommandController.PlayerActions.Dodge, Toward(-Vector3.forward));
		Hero.gameObject.SetActive(false);

		EngineLoop.RunFrames(29, GameHost.FrameTime);
		Assert.True(Orders.HasCommand);
		EngineLoop.RunFrames(3, GameHost.FrameTime);
		Assert.False(Orders.HasCommand);
		Hero.gameObject.SetActive(true);
		EngineLoop.Step(GameHost.FrameTime);
		Assert.Equal(Vector3.zero, Hero.LocalTransform.position);
	}

	/// <summary>
	/// HoldInput keeps the Guard current. After a knockback of force 0, a new Attack does not
	/// replace it, and only UnlockState, once added, removes the Guard from the queue.
	/// </summary>
	[Fact]
	public void LockedFighterTakesOnlyUnlockState()
	{
		Battle(Card(1, 500, 200, 50));
		HoldInput input = deck.ActivePlayer.gameObject.AddComponent<HoldInput>();
		deck.ActivePlayer.Input.PlayerInput = input;
		deck.ActivePlayer.Input.SetAsInputType(EntityContainer_Input.InputTypes.Player);
		Orders.AddCommand(EntityCommandController.PlayerActions.Guard);
		EngineLoop.Step(GameHost.FrameTime);
		Hero.KnockbackController.DoKnockback(-Vector3.forward, 0f);

		Orders.AddCommand(EntityCommandController.PlayerActions.Attack);
		EngineLoop.Step(GameHost.FrameTime);
		Assert.Equal(EntityCommandController.PlayerActions.Guard, Orders.CurrentCommand.playerAction);
		Orders.AddCommand(EntityCommandController.PlayerActions.UnlockState);

		Assert.DoesNotContain(Orders.Commands, x => x.playerAction == EntityCommandController.PlayerActions.Guard);
	}

	/// <summary>
	/// Card 1 has crit rate 1000 and card 2 has 0, and Random.InitState(7) fixes the rolls. The
	/// crit ratio is bounded around 1.5, allowing each hit to vary by 5%: 1.5 * 0.95 / 1.05 up to
	/// 1.5 * 1.05 / 0.95. Setting the target's element to 2 and then 3 bounds strong over weak
	/// around 1.33 / 0.66 in the same way; the 99999 HP keeps everyone alive.
	/// </summary>
	[Fact]
	public void CriticalHitsAndElementsScaleDamage()
	{
		Battle(Card(1, 99999, 1000, 100, 1, 1000), Card(2, 99999, 1000, 100, 1, 0));
		EntityController critical = Hero;
		deck.SwitchToNextPlayer();
		EntityController plain = Hero;
		Random.InitState(7);

		DamageManager.DamageResult critHit = Damage.DoDamage(critical, plain, 1f, false);
		DamageManager.DamageResult hit = Damage.DoDamage(plain, critical, 1f, false);
		Assert.True(critHit.isCritical);
		Assert.False(hit.isCritical);
		Assert.InRange(critHit.damageDone / (float)hit.damageDone, 1.5f * 0.95f / 1.05f, 1.5f * 1.05f / 0.95f);

		plain.ModelCharacter.MasterCard.element_id = 2;
		int strong = Damage.DoDamage(critical, plain, 1f, false).damageDone;
		plain.ModelCharacter.MasterCard.element_id = 3;
		int weak = Damage.DoDamage(critical, plain, 1f, false).damageDone;
		Assert.InRange(strong / (float)weak, 1.33f / 0.66f * 0.95f / 1.05f, 1.33f / 0.66f * 1.05f / 0.95f);
		// An attacker that is gone (null) gives the least damage.
		Assert.Equal(1, Damage.DoDamage(null, plain, 1f, false).damageDone);
	}

	/// <summary>
	/// The Poison resist refuses Poison. With PassiveResist_SPDamage active for 5, the 20 SP damage
	/// leaves the 50 SP just added untouched.
	/// </summary>
	[Fact]
	public void ResistedEffectIsRefused()
	{
		Battle(Card(1, 500, 200, 50));
		Hero.PassiveController.AddPassiveResist(PassiveEffectData.PassiveEffects.Poison);
		Damage.DoStatusEffect(enemy.Entity, Hero, PassiveEffectData.PassiveEffects.Poison, 3f, 1f, 5f);
		Assert.False(Hero.PassiveController.HasEffect(PassiveEffectData.PassiveEffects.Poison));

		Damage.DoStatusEffect(enemy.Entity, Hero, PassiveEffectData.PassiveEffects.PassiveResist_SPDamage, 5f, 0f, 0f);
		Hero.CharacteristicsController.AddSP(50);
		Damage.DoSPDamage(enemy.Entity, Hero, 20);
		Assert.Equal(50, Hero.CharacteristicsController.CurrSP);
	}

	/// <summary>
	/// Each effect is sent twice. A single Poison entry shows the repeat was refused, and ATK is
	/// checked at 240 against the card's base of 200.
	/// </summary>
	[Fact]
	public void NonStackableEffectIsNotLaunchedTwice()
	{
		Battle(Card(1, 500, 200, 50));
		for (int i = 0; i < 2; i++) {
			Damage.DoStatusEffect(enemy.Entity, Hero, PassiveEffectData.PassiveEffects.Poison, 3f, 1f, 5f);
			Damage.DoStatusEffect(enemy.Entity, Hero, PassiveEffectData.PassiveEffects.PARAM_ATK_Up, 3f, 0f, 10f);
		}

		Assert.Single(Hero.PassiveController.PassiveEffects.FindAll(x => x.EffectType == PassiveEffectData.PassiveEffects.Poison));
		Assert.Equal(240, Hero.CharacteristicsController.ATK);
	}
}
