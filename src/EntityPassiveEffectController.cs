/*
 * Keeps an entity's status effects in two lists: timed effects, and infinite effects that have no
 * duration. Once the entity's model has loaded, it fills those lists either from the character's
 * passive skills or from save data handed in through SetLoadedEffects. While the battle phase is
 * active, Update ticks every effect, stops timed effects whose time has run out, and then prunes
 * them. Per-type resist counters can block new timed effects. The component disables itself when
 * both lists are empty, and any launch enables it again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof (EntityController))]
public class EntityPassiveEffectController : MonoBehaviour {
	/// <summary>
	/// Cached in Awake, so Start's subscriptions and every launch call can rely on it.
	/// </summary>
	private EntityController entityController;

	/// <summary>
	/// Save data that waits here until the model has loaded; values are stored as thousandths and
	/// divided by 1000 when the effects start.
	/// </summary>
	private List<SaveManager.CharacterPassive> loadedPassiveEffects;

	private List<SaveManager.CharacterPassive> loadedInfinitePassiveEffects;

	/// <summary>
	/// Lets SetLoadedEffects tell whether it must start the effects now or leave them for
	/// startPassiveEffects.
	/// </summary>
	private bool isModelLoaded;

	/// <summary>
	/// Default number for the debug menu commands below; some commands pass it for more than one
	/// argument.
	/// </summary>
	private const float DEBUG_EffectTimer = 10f;

	public List<APassiveEffect> PassiveEffects = new List<APassiveEffect>();

	public List<APassiveEffect> InfinitePassiveEffects = new List<APassiveEffect>();

	/// <summary>
	/// Reference count of resist sources per effect type; a type is resisted while its count is
	/// above zero.
	/// </summary>
	private Dictionary<PassiveEffectData.PassiveEffects, int> PassiveResistLocks = new Dictionary<PassiveEffectData.PassiveEffects, int>();

	public event Action<APassiveEffect> OnLaunchPassiveEffect;

	public event Action<APassiveEffect> OnStopPassiveEffect;

	private void Awake() {
		this.entityController = base.GetComponent<EntityController>();
	}

	private void Start() {
		// Death and unspawn both end the timed effects through the same handler; infinite effects
		// are left running.
		this.entityController.DeathController.OnDeath += this.OnDeath;
		this.entityController.DeathController.OnUnspawn += this.OnDeath;
		this.entityController.ModelLoader.AddModelLoadedEvent(new Action<ModelInfos>(this.startPassiveEffects));
	}

	/// <summary>
	/// Keeps every effect's enable state in step with this component's, including effects launched
	/// while the object was inactive.
	/// </summary>
	private void OnEnable() {
		for (int i = 0; i < this.PassiveEffects.Count; i++) {
			this.PassiveEffects[i].OnEnable();
		}
		for (int j = 0; j < this.InfinitePassiveEffects.Count; j++) {
			this.InfinitePassiveEffects[j].OnEnable();
		}
	}

	private void OnDisable() {
		for (int i = 0; i < this.PassiveEffects.Count; i++) {
			this.PassiveEffects[i].OnDisable();
		}
		for (int j = 0; j < this.InfinitePassiveEffects.Count; j++) {
			this.InfinitePassiveEffects[j].OnDisable();
		}
	}

	/// <summary>
	/// Both the death and the unspawn events land here.
	/// </summary>
	private void OnDeath() {
		this.StopAllPassiveEffects();
	}

	/// <summary>
	/// The quest flag picks the source. Without in-game load, effects are built from the
	/// character's passive skills; with it, they come from save data that SetLoadedEffects may
	/// already have supplied.
	/// </summary>
	private void startPassiveEffects(ModelInfos modelInfos) {
		if (!MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel.Data.ShouldExecuteInGameLoad) {
			this.StartInfinitePassiveEffects();
		}
		else {
			this.StartLoadedPassiveEffects();
		}
		// Turns off Update when nothing was launched; a later launch sets enabled back to true.
		base.enabled = (this.InfinitePassiveEffects.Count > 0 || this.PassiveEffects.Count > 0);
		this.isModelLoaded = true;
	}

	/// <summary>
	/// Each non-null effect of each passive skill becomes one infinite effect; null entries are
	/// skipped.
	/// </summary>
	private void StartInfinitePassiveEffects() {
		for (int i = 0; i < this.entityController.ModelCharacter.PassiveSkills.Count; i++) {
			Models.MasterData_PassiveSkill passiveSkill = this.entityController.ModelCharacter.PassiveSkills[i];
			for (int j = 0; j < passiveSkill.SkillEffects.Count; j++) {
				Models.MasterData_PassiveSkillEffect skillEffect = passiveSkill.SkillEffects[j];
				if (skillEffect != null) {
					this.LaunchInfinitePassiveEffect(skillEffect.EffectType, skillEffect.EffectTick, skillEffect.effect_value);
				}
			}
		}
	}

	/// <summary>
	/// Can arrive before or after the model loads. Before, the lists wait for startPassiveEffects;
	/// after, they start at once.
	/// </summary>
	public void SetLoadedEffects(List<SaveManager.CharacterPassive> passiveEffects, List<SaveManager.CharacterPassive> infinitePassiveEffects) {
		this.loadedPassiveEffects = passiveEffects;
		this.loadedInfinitePassiveEffects = infinitePassiveEffects;
		if (this.isModelLoaded) {
			this.StartLoadedPassiveEffects();
		}
	}

	private void StartLoadedPassiveEffects() {
		if (this.loadedPassiveEffects != null) {
			for (int i = 0; i < this.loadedPassiveEffects.Count; i++) {
				SaveManager.CharacterPassive characterPassive = this.loadedPassiveEffects[i];
				if (characterPassive != null) {
					// Time, tick and value are divided by 1000f, so a saved effectTime of 2500
					// becomes 2.5f. The type goes through int into the effect enum.
					this.LaunchPassiveEffect((PassiveEffectData.PassiveEffects)(int)characterPassive.effectType, characterPassive.effectTime / 1000f, characterPassive.effectTickTime / 1000f, characterPassive.effectValue / 1000f);
				}
			}
		}
		if (this.loadedInfinitePassiveEffects != null) {
			for (int j = 0; j < this.loadedInfinitePassiveEffects.Count; j++) {
				SaveManager.CharacterPassive infinitePassive = this.loadedInfinitePassiveEffects[j];
				if (infinitePassive != null) {
					// Infinite entries take no duration from the save; only tick and value are
					// converted.
					this.LaunchInfinitePassiveEffect((PassiveEffectData.PassiveEffects)(int)infinitePassive.effectType, infinitePassive.effectTickTime / 1000f, infinitePassive.effectValue / 1000f);
				}
			}
		}
	}

	/// <summary>
	/// Each call adds one lock, so two callers on the same type need two removals before the type
	/// stops being resisted.
	/// </summary>
	public void AddPassiveResist(PassiveEffectData.PassiveEffects effectType) {
		if (this.PassiveResistLocks.ContainsKey(effectType)) {
			this.PassiveResistLocks[effectType] = this.PassiveResistLocks[effectType] + 1;
		}
		else {
			this.PassiveResistLocks.Add(effectType, 1);
		}
	}

	/// <summary>
	/// Calling this for a type that has no lock does nothing. The key is deleted as soon as its
	/// count reaches zero, so no entry is left at zero or below.
	/// </summary>
	public void RemovePassiveResist(PassiveEffectData.PassiveEffects effectType) {
		if (this.PassiveResistLocks.ContainsKey(effectType)) {
			this.PassiveResistLocks[effectType] = this.PassiveResistLocks[effectType] - 1;
			if (this.PassiveResistLocks[effectType] <= 0) {
				this.PassiveResistLocks.Remove(effectType);
			}
		}
	}

	public bool HasPassiveResist(PassiveEffectData.PassiveEffects effectType) {
		return this.HasPassiveResist(effectType, 0f);
	}

	/// <summary>
	/// The result depends only on the lock count for the type.
	/// </summary>
	public bool HasPassiveResist(PassiveEffectData.PassiveEffects effectType, float effectValue) {
		return this.PassiveResistLocks.ContainsKey(effectType) && this.PassiveResistLocks[effectType] > 0;
	}

	/// <summary>
	/// Unlike timed launches, this path has no resist check and no duplicate check. It does nothing
	/// if the entity is dead or if the type has no implementing class.
	/// </summary>
	public void LaunchInfinitePassiveEffect(PassiveEffectData.PassiveEffects effectType, float tickTime, float effectValue) {
		if (this.entityController.DeathController.IsDead) {
			return;
		}
		Type type = null;
		if (PassiveEffectData.GetEffectTypeForId.TryGetValue(effectType, out type) && type != null) {
			APassiveEffect passiveEffect = Activator.CreateInstance(type) as APassiveEffect;
			// PositiveInfinity is passed as the duration, and Update never applies the time-out
			// check to this list.
			passiveEffect.LaunchEffect(this.entityController, float.PositiveInfinity, tickTime, effectValue);
			this.InfinitePassiveEffects.Add(passiveEffect);
			base.enabled = true;
			if (this.OnLaunchPassiveEffect != null) {
				this.OnLaunchPassiveEffect(passiveEffect);
			}
			// If the object is inactive, the new effect is disabled at once; OnEnable turns it
			// back on later with the others.
			if (!base.gameObject.activeInHierarchy) {
				passiveEffect.OnDisable();
			}
		}
	}

	public void LaunchPassiveEffect(PassiveEffectData.PassiveEffects effectType, float effectTime, float tickTime, float effectValue) {
		if (this.entityController.DeathController.IsDead) {
			return;
		}
		// A resisted type is dropped before any instance is created.
		if (this.HasPassiveResist(effectType, effectValue)) {
			return;
		}
		Type type = null;
		if (PassiveEffectData.GetEffectTypeForId.TryGetValue(effectType, out type) && type != null) {
			// Only timed effects are searched, so an infinite effect of the same type does not
			// block this launch. A match blocks a new copy unless the type is in StackableEffects.
			APassiveEffect existingEffect = this.PassiveEffects.Find((APassiveEffect x) => x.EffectType == effectType);
			if (existingEffect != null && !PassiveEffectData.StackableEffects.Contains(effectType)) {
				return;
			}
			APassiveEffect passiveEffect = Activator.CreateInstance(type) as APassiveEffect;
			passiveEffect.LaunchEffect(this.entityController, effectTime, tickTime, effectValue);
			this.PassiveEffects.Add(passiveEffect);
			base.enabled = true;
			if (this.OnLaunchPassiveEffect != null) {
				this.OnLaunchPassiveEffect(passiveEffect);
			}
			if (!base.gameObject.activeInHierarchy) {
				passiveEffect.OnDisable();
			}
		}
	}

	/// <summary>
	/// Stops each timed effect and raises OnStopPassiveEffect, but leaves the entries in the list;
	/// Update's RemoveAll later drops those that no longer report IsRunning. Infinite effects are
	/// not touched.
	/// </summary>
	public void StopAllPassiveEffects() {
		for (int i = 0; i < this.PassiveEffects.Count; i++) {
			this.stopEffect(this.PassiveEffects[i]);
		}
	}

	private void stopEffect(APassiveEffect passiveEffect) {
		passiveEffect.StopEffect();
		if (this.OnStopPassiveEffect != null) {
			this.OnStopPassiveEffect(passiveEffect);
		}
	}

	/// <summary>
	/// Removes and stops one running instance. Timed effects are searched before infinite ones, so
	/// when several stacked copies exist only the first match ends. Returns false if none is
	/// running.
	/// </summary>
	public bool StopAnyPassiveEffect(PassiveEffectData.PassiveEffects passiveEffect) {
		APassiveEffect runningEffect = this.PassiveEffects.Find((APassiveEffect x) => x.EffectType == passiveEffect && x.IsRunning);
		if (runningEffect != null) {
			this.PassiveEffects.Remove(runningEffect);
		}
		if (runningEffect == null) {
			runningEffect = this.InfinitePassiveEffects.Find((APassiveEffect x) => x.EffectType == passiveEffect && x.IsRunning);
			if (runningEffect != null) {
				this.InfinitePassiveEffects.Remove(runningEffect);
			}
		}
		if (runningEffect != null) {
			this.stopEffect(runningEffect);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Counts only running instances, looking in either list.
	/// </summary>
	public bool HasEffect(PassiveEffectData.PassiveEffects passiveEffect) {
		bool hasEffect = this.PassiveEffects.Exists((APassiveEffect x) => x.EffectType == passiveEffect && x.IsRunning);
		if (!hasEffect) {
			hasEffect = this.InfinitePassiveEffects.Exists((APassiveEffect x) => x.EffectType == passiveEffect && x.IsRunning);
		}
		return hasEffect;
	}

	private void Update() {
		// Outside the Battle state no effect is updated, so timers and ticks are paused.
		if (SimpleSingleton<BattlePhaseManager>.GetInstance.CurrentState != BattlePhaseManager.States.Battle) {
			return;
		}
		for (int i = 0; i < this.InfinitePassiveEffects.Count; i++) {
			this.InfinitePassiveEffects[i].UpdateEffect();
		}
		for (int j = 0; j < this.PassiveEffects.Count; j++) {
			this.PassiveEffects[j].UpdateEffect();
			// Expired effects are stopped during the loop but removed only after it, so the list
			// does not shift under the index j.
			if (this.PassiveEffects[j].TimeRemaining <= 0f) {
				this.stopEffect(this.PassiveEffects[j]);
			}
		}
		// Drops every timed effect that is no longer running, including ones stopped by
		// StopAllPassiveEffects or StopAnyPassiveEffect.
		this.PassiveEffects.RemoveAll((APassiveEffect x) => !x.IsRunning);
		// With no effects left, Update stops running until the next launch.
		if (this.PassiveEffects.Count <= 0 && this.InfinitePassiveEffects.Count <= 0) {
			base.enabled = false;
		}
	}

	/// <summary>
	/// Inspector context-menu commands follow. Each applies a status through DamageManager with
	/// this entity as both arguments, using DEBUG_EffectTimer as the first number.
	/// </summary>
	[ContextMenu("ATK UP")]
	public void DEBUG_ATKUp() {
		SimpleSingleton<DamageManager>.GetInstance.DoStatusEffect(this.entityController, this.entityController, PassiveEffectData.PassiveEffects.PARAM_ATK_Up, DEBUG_EffectTimer, 1f, 25f);
	}

	[ContextMenu("ATK DOWN")]
	public void DEBUG_ATKDown() {
		SimpleSingleton<DamageManager>.GetInstance.DoStatusEffect(this.entityController, this.entityController, PassiveEffectData.PassiveEffects.PARAM_ATK_Down, DEBUG_EffectTimer, 1f, 25f);
	}

	[ContextMenu("DEF UP")]
	public void DEBUG_DEFUp() {
		SimpleSingleton<DamageManager>.GetInstance.DoStatusEffect(this.entityController, this.entityController, PassiveEffectData.PassiveEffects.PARAM_DEF_Up, DEBUG_EffectTimer, 1f, 25f);
	}

	[ContextMenu("DEF DOWN")]
	public void DEBUG_DEFDown() {
		SimpleSingleton<DamageManager>.GetInstance.DoStatusEffect(this.entityController, this.entityController, PassiveEffectData.PassiveEffects.PARAM_DEF_Down, DEBUG_EffectTimer, 1f, 25f);
	}

	[ContextMenu("Speed UP")]
	public void DEBUG_SpeedUP() {
		// Unlike the ATK and DEF commands, the speed commands pass DEBUG_EffectTimer again in
		// place of 1f.
		SimpleSingleton<DamageManager>.GetInstance.DoStatusEffect(this.entityController, this.entityController, PassiveEffectData.PassiveEffects.Speed_Up, DEBUG_EffectTimer, DEBUG_EffectTimer, 50f);
	}

	[ContextMenu("Speed DOWN")]
	public void DEBUG_SpeedDOWN() {
		SimpleSingleton<DamageManager>.GetInstance.DoStatusEffect(this.entityController, this.entityController, PassiveEffectData.PassiveEffects.Speed_Down, DEBUG_EffectTimer, DEBUG_EffectTimer, 50f);
	}

	[ContextMenu("STEALTH")]
	public void DEBUG_Stealth() {
		SimpleSingleton<DamageManager>.GetInstance.DoStatusEffect(this.entityController, this.entityController, PassiveEffectData.PassiveEffects.Stealth, DEBUG_EffectTimer, 1f, 1f);
	}

	[ContextMenu("Burn")]
	public void DEBUG_Burn() {
		// Passes 0.5f as its first explicit number, where most commands pass 1f or
		// DEBUG_EffectTimer.
		SimpleSingleton<DamageManager>.GetInstance.DoStatusEffect(this.entityController, this.entityController, PassiveEffectData.PassiveEffects.Burn, DEBUG_EffectTimer, 0.5f, 5f);
	}

	[ContextMenu("Poison")]
	public void DEBUG_Poison() {
		SimpleSingleton<DamageManager>.GetInstance.DoStatusEffect(this.entityController, this.entityController, PassiveEffectData.PassiveEffects.Poison, DEBUG_EffectTimer, 1f, 1f);
	}

	[ContextMenu("Freeze")]
	public void DEBUG_Freeze() {
		SimpleSingleton<DamageManager>.GetInstance.DoStatusEffect(this.entityController, this.entityController, PassiveEffectData.PassiveEffects.Freeze, DEBUG_EffectTimer, 1f, 1f);
	}

	[ContextMenu("Stun")]
	public void DEBUG_Stun() {
		SimpleSingleton<DamageManager>.GetInstance.DoStatusEffect(this.entityController, this.entityController, PassiveEffectData.PassiveEffects.Stun, DEBUG_EffectTimer, 1f, 1f);
	}

	[ContextMenu("Lock skill")]
	public void DEBUG_LockSkill() {
		// The lock commands, and the auto-target one, pass DEBUG_EffectTimer twice and then 1f.
		SimpleSingleton<DamageManager>.GetInstance.DoStatusEffect(this.entityController, this.entityController, PassiveEffectData.PassiveEffects.LockSkill, DEBUG_EffectTimer, DEBUG_EffectTimer, 1f);
	}

	[ContextMenu("Lock attack")]
	public void DEBUG_LockAttack() {
		SimpleSingleton<DamageManager>.GetInstance.DoStatusEffect(this.entityController, this.entityController, PassiveEffectData.PassiveEffects.LockAttack, DEBUG_EffectTimer, DEBUG_EffectTimer, 1f);
	}

	[ContextMenu("Lock move")]
	public void DEBUG_LockMove() {
		SimpleSingleton<DamageManager>.GetInstance.DoStatusEffect(this.entityController, this.entityController, PassiveEffectData.PassiveEffects.LockMove, DEBUG_EffectTimer, DEBUG_EffectTimer, 1f);
	}

	[ContextMenu("Lock dodge")]
	public void DEBUG_LockDodge() {
		SimpleSingleton<DamageManager>.GetInstance.DoStatusEffect(this.entityController, this.entityController, PassiveEffectData.PassiveEffects.LockDodge, DEBUG_EffectTimer, DEBUG_EffectTimer, 1f);
	}

	[ContextMenu("Lock Character switch")]
	public void DEBUG_LockCharaSwitch() {
		SimpleSingleton<DamageManager>.GetInstance.DoStatusEffect(this.entityController, this.entityController, PassiveEffectData.PassiveEffects.LockCharacterSwitch, DEBUG_EffectTimer, DEBUG_EffectTimer, 1f);
	}

	[ContextMenu("Disable auto target")]
	public void DEBUG_DisableAutoTarget() {
		SimpleSingleton<DamageManager>.GetInstance.DoStatusEffect(this.entityController, this.entityController, PassiveEffectData.PassiveEffects.TargetDisable, DEBUG_EffectTimer, DEBUG_EffectTimer, 1f);
	}

	[ContextMenu("Regen")]
	public void DEBUG_Regen() {
		// The regen commands put 2f in the middle and DEBUG_EffectTimer last.
		SimpleSingleton<DamageManager>.GetInstance.DoStatusEffect(this.entityController, this.entityController, PassiveEffectData.PassiveEffects.Regen, DEBUG_EffectTimer, 2f, DEBUG_EffectTimer);
	}

	[ContextMenu("RegenSP")]
	public void DEBUG_RegenSP() {
		SimpleSingleton<DamageManager>.GetInstance.DoStatusEffect(this.entityController, this.entityController, PassiveEffectData.PassiveEffects.RegenSP, DEBUG_EffectTimer, 2f, DEBUG_EffectTimer);
	}
}
