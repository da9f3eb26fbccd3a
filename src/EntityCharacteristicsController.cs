using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The fighter's figures: HP, SP and poise from its model, attack and defence with the running
/// status changes, and the ratios and factors of the damage formula.
/// </summary>
public class EntityCharacteristicsController : MonoBehaviour
{
	public enum Stats
	{
		ATK,
		DEF,
		Speed
	}

	public float Weight = 1f;
	public float SPRegenPerSecond = 2f;
	public int SPPerHit = 3;

	public float KillerRatio = 1f;
	public float ResistanceRatio = 1f;
	public readonly Dictionary<int, float> ElementKillerRatios = new Dictionary<int, float>();
	public readonly Dictionary<Constants.CharaType, float> TypeKillerRatios = new Dictionary<Constants.CharaType, float>();
	public readonly Dictionary<int, float> ElementResistanceRatios = new Dictionary<int, float>();
	public readonly Dictionary<Constants.CharaType, float> TypeResistanceRatios = new Dictionary<Constants.CharaType, float>();

	public float factor_SkillDamage = 1f;
	public float factor_SkillHeal = 1f;
	public float factor_SkillEffectTime = 1f;
	public float factor_Heal = 1f;

	public Models.BattleCharacterModel UserCharacter { get; private set; }
	public int MaxHP { get; private set; }
	public int MaxSP { get; private set; }
	/// <summary>
	/// Poise taken by hits before the fighter is knocked back; refilled when it recovers.
	/// </summary>
	public int MaxPOISE { get; private set; }
	/// <summary>
	/// In thousandths.
	/// </summary>
	public int CRIT_RATE { get; private set; }
	public int CurrHP { get; private set; }
	public int CurrSP { get; private set; }
	public int CurrPOISE { get; private set; }

	/// <summary>
	/// Raised on each hit taken: the attacker, the damage, critical, guarded.
	/// </summary>
	public event Action<EntityController, int, bool, bool> OnReceiveDamage;

	private readonly Dictionary<Stats, float> statusPercents = new Dictionary<Stats, float>();
	private float spRegenPart;
	private EntityController entity;

	void Awake()
	{
		entity = GetComponent<EntityController>();
	}

	public void Initialize(Models.BattleCharacterModel model)
	{
		UserCharacter = model;
		MaxHP = Mathf.Max(1, model.hp);
		MaxSP = model.sp;
		Models.MasterData_Card card = model.MasterCard;
		Models.EnemyCharacterModel enemy = model as Models.EnemyCharacterModel;
		MaxPOISE = Mathf.Max(1, card != null ? card.poise : enemy != null ? enemy.Enemy.poise : 1);
		CRIT_RATE = card != null ? card.critical_rate : enemy != null ? enemy.Enemy.critical_rate : 0;
		ResetValues();
	}

	public void ResetValues()
	{
		CurrHP = MaxHP;
		CurrSP = 0;
		CurrPOISE = MaxPOISE;
	}

	public float GetStatusPercent(Stats stat)
	{
		float percent;
		statusPercents.TryGetValue(stat, out percent);
		return percent;
	}

	private int Apply(Stats stat, int value)
	{
		return Mathf.Max(0, Mathf.FloorToInt(value * (1f + GetStatusPercent(stat) / 100f)));
	}

	public int ATK { get { return Apply(Stats.ATK, UserCharacter != null ? UserCharacter.atk : 0); } }
	public int DEF { get { return Apply(Stats.DEF, UserCharacter != null ? UserCharacter.def : 0); } }

	/// <summary>
	/// Status effects raise or lower a stat by a percentage while they run, and give it back after.
	/// </summary>
	public void AddStatusPercent(Stats stat, float percent)
	{
		statusPercents[stat] = GetStatusPercent(stat) + percent;
	}

	public float GetKillerRatioForElement(int element) { return Ratio(ElementKillerRatios, element); }
	public float GetKillerRatioForType(Constants.CharaType type) { return Ratio(TypeKillerRatios, type); }
	public float GetResistanceRatioForElement(int element) { return Ratio(ElementResistanceRatios, element); }
	public float GetResistanceRatioForType(Constants.CharaType type) { return Ratio(TypeResistanceRatios, type); }

	private static float Ratio<T>(Dictionary<T, float> ratios, T key)
	{
		float ratio;
		return ratios.TryGetValue(key, out ratio) ? ratio : 1f;
	}

	public bool IsInGuard
	{
		get { return entity.GuardController != null && entity.GuardController.IsGuarding; }
	}

	public bool IsInSkillExecution
	{
		get { return entity.SkillController != null && entity.SkillController.IsExecuting; }
	}

	/// <summary>
	/// The hit that brings HP to 0 kills; a smash throws the body away from the attacker.
	/// </summary>
	public void SubHP(EntityController from, int damage, bool isCriticalHit, bool isGuarded, bool isSmashAttack)
	{
		if (entity.DeathController.IsDead)
		{
			return;
		}
		CurrHP = Mathf.Max(0, CurrHP - Mathf.Max(0, damage));
		if (OnReceiveDamage != null)
		{
			OnReceiveDamage(from, damage, isCriticalHit, isGuarded);
		}
		if (CurrHP <= 0)
		{
			Vector3 direction = from != null ? entity.LocalTransform.position - from.LocalTransform.position : -entity.LocalTransform.forward;
			entity.DeathController.Kill(isSmashAttack, direction);
		}
	}

	public void AddHP(int heal)
	{
		if (!entity.DeathController.IsDead)
		{
			CurrHP = Mathf.Min(MaxHP, CurrHP + Mathf.Max(0, heal));
		}
	}

	public void SubSP(int sp)
	{
		CurrSP = Mathf.Max(0, CurrSP - Mathf.Max(0, sp));
	}

	public void AddSP(int sp)
	{
		CurrSP = Mathf.Min(MaxSP, CurrSP + Mathf.Max(0, sp));
	}

	public void SubPOISE(int poise)
	{
		CurrPOISE -= poise;
	}

	public void ResetPOISE()
	{
		CurrPOISE = MaxPOISE;
	}

	/// <summary>
	/// Landing a hit that does damage gives the attacker SP.
	/// </summary>
	public void OnDoDirectDamage(int damage)
	{
		if (damage > 0)
		{
			AddSP(SPPerHit);
		}
	}

	/// <summary>
	/// Called each frame for a fighter waiting on the bench.
	/// </summary>
	public void UpdateSPRegen()
	{
		spRegenPart += SPRegenPerSecond * Time.deltaTime;
		int whole = Mathf.FloorToInt(spRegenPart);
		spRegenPart -= whole;
		AddSP(whole);
	}

	public SaveManager.CharacterSave GenerateSaveData()
	{
		SaveManager.CharacterSave save = new SaveManager.CharacterSave();
		save.CurrHP = CurrHP;
		save.CurrSP = CurrSP;
		save.CurrPoise = CurrPOISE;
		return save;
	}

	/// <summary>
	/// A saved HP of 0 kills the fighter again.
	/// </summary>
	public void LoadFromSaveData(SaveManager.CharacterSave save)
	{
		if (save == null)
		{
			return;
		}
		CurrHP = (int)Math.Min(save.CurrHP, MaxHP);
		CurrSP = (int)Math.Min(save.CurrSP, MaxSP);
		CurrPOISE = (int)Math.Min(save.CurrPoise, MaxPOISE);
		if (CurrHP <= 0)
		{
			entity.DeathController.Kill(false, Vector3.zero);
		}
	}
}
