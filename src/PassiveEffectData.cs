using System;
using System.Collections.Generic;

/// <summary>
/// The status effects: their ids (as the master data's effect_type), the class of each, which ones
/// may run several at once, and which one is shown first when several run.
/// </summary>
public static class PassiveEffectData
{
	public enum PassiveEffects
	{
		None = 0,
		PARAM_DEF_Up = 1,
		PARAM_DEF_Down = 2,
		PARAM_ATK_Up = 3,
		PARAM_ATK_Down = 4,
		Speed_Up = 5,
		Speed_Down = 6,
		Regen = 7,
		RegenSP = 8,
		Burn = 9,
		Poison = 10,
		Freeze = 11,
		Stun = 12,
		LockSkill = 13,
		LockAttack = 14,
		LockMove = 15,
		LockDodge = 16,
		LockCharacterSwitch = 17,
		TargetDisable = 18,
		Stealth = 19,
		PassiveResist_SPDamage = 20,
		PassiveResist_ForcedSwitch = 21,
		ForcedSwitch = 22
	}

	public static readonly Dictionary<PassiveEffects, Type> GetEffectTypeForId = new Dictionary<PassiveEffects, Type>()
	{
		{ PassiveEffects.PARAM_DEF_Up, typeof(PassiveEffect_DEFUp) },
		{ PassiveEffects.PARAM_DEF_Down, typeof(PassiveEffect_DEFDown) },
		{ PassiveEffects.PARAM_ATK_Up, typeof(PassiveEffect_ATKUp) },
		{ PassiveEffects.PARAM_ATK_Down, typeof(PassiveEffect_ATKDown) },
		{ PassiveEffects.Speed_Up, typeof(PassiveEffect_SpeedUp) },
		{ PassiveEffects.Speed_Down, typeof(PassiveEffect_SpeedDown) },
		{ PassiveEffects.Regen, typeof(PassiveEffect_Regen) },
		{ PassiveEffects.RegenSP, typeof(PassiveEffect_RegenSP) },
		{ PassiveEffects.Burn, typeof(PassiveEffect_Burn) },
		{ PassiveEffects.Poison, typeof(PassiveEffect_Poison) },
		{ PassiveEffects.Freeze, typeof(PassiveEffect_Freeze) },
		{ PassiveEffects.Stun, typeof(PassiveEffect_Stun) },
		{ PassiveEffects.LockSkill, typeof(PassiveEffect_LockSkill) },
		{ PassiveEffects.LockAttack, typeof(PassiveEffect_LockAttack) },
		{ PassiveEffects.LockMove, typeof(PassiveEffect_LockMove) },
		{ PassiveEffects.LockDodge, typeof(PassiveEffect_LockDodge) },
		{ PassiveEffects.LockCharacterSwitch, typeof(PassiveEffect_LockCharacterSwitch) },
		{ PassiveEffects.TargetDisable, typeof(PassiveEffect_TargetDisable) },
		{ PassiveEffects.Stealth, typeof(PassiveEffect_Stealth) },
		{ PassiveEffects.PassiveResist_SPDamage, typeof(PassiveEffect_ResistSPDamage) },
		{ PassiveEffects.PassiveResist_ForcedSwitch, typeof(PassiveEffect_ResistForcedSwitch) }
	};

	/// <summary>
	/// Buffs from different sources add up; any other effect runs once at a time.
	/// </summary>
	public static readonly List<PassiveEffects> StackableEffects = new List<PassiveEffects>()
	{
		PassiveEffects.PARAM_DEF_Up,
		PassiveEffects.PARAM_ATK_Up,
		PassiveEffects.Regen,
		PassiveEffects.RegenSP
	};

	/// <summary>
	/// Of the running effects, the first in this list is the one shown.
	/// </summary>
	public static readonly List<PassiveEffects> PassivePriorityList = new List<PassiveEffects>()
	{
		PassiveEffects.Freeze,
		PassiveEffects.Stun,
		PassiveEffects.Burn,
		PassiveEffects.Poison,
		PassiveEffects.PARAM_ATK_Down,
		PassiveEffects.PARAM_DEF_Down,
		PassiveEffects.Speed_Down,
		PassiveEffects.Regen,
		PassiveEffects.PARAM_ATK_Up,
		PassiveEffects.PARAM_DEF_Up,
		PassiveEffects.Speed_Up
	};
}
