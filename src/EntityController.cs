/*
 * Gathers a fighter's controllers behind lazy getters on one object. On top of them it builds the
 * validity check, the lock rule that commands consult, the character type taken from the model and
 * container, and turning and warping. Initialize passes the model to the characteristics
 * controller and, when present, the skill controller.
 */
using UnityEngine;

/// <summary>
/// The fighter. Its controllers are components on the same object, found on first use.
/// </summary>
public class EntityController : MonoBehaviour
{
	private AEntityContainer container;
	private EntityCharacteristicsController characteristicsController;
	private EntityDeathController deathController;
	private EntityAbilityController abilityController;
	private EntityAnimationController animationController;
	private EntityAttackController attackController;
	private EntitySkillController skillController;
	private EntityChargeController chargeController;
	private EntityDodgeController dodgeController;
	private EntityGuardController guardController;
	private EntityKnockbackController knockbackController;
	private EntityDestinationController destinationController;
	private EntityLocomotionController locomotionController;
	private EntityTargetController targetController;
	private EntityColorController colorController;
	private EntityVoiceController voiceController;
	private EntityModelLoader modelLoader;
	private EntityFXController fxController;
	private EntityPassiveEffectController passiveController;
	private EntityNetworkController networkController;

	/// <summary>
	/// ReferenceEquals skips Unity's overloaded null test. The lookup runs only while the field
	/// holds no reference at all, so a component that is not there is searched for again on each
	/// call. Callers still compare with != null, which does use Unity's test.
	/// </summary>
	private T Get<T>(ref T field) where T : Component
	{
		if (ReferenceEquals(field, null))
		{
			field = GetComponent<T>();
		}
		return field;
	}

	public AEntityContainer Container
	{
		get
		{
			// Unlike Get, this uses Unity's == null and searches the object and its parents, so
			// the container may sit above the fighter in the hierarchy.
			if (container == null)
			{
				container = GetComponentInParent<AEntityContainer>();
			}
			return container;
		}
	}
	public EntityCharacteristicsController CharacteristicsController { get { return Get(ref characteristicsController); } }
	public EntityDeathController DeathController { get { return Get(ref deathController); } }
	public EntityAbilityController AbilityController { get { return Get(ref abilityController); } }
	public EntityAnimationController AnimationController { get { return Get(ref animationController); } }
	public EntityAttackController AttackController { get { return Get(ref attackController); } }
	public EntitySkillController SkillController { get { return Get(ref skillController); } }
	public EntityChargeController ChargeController { get { return Get(ref chargeController); } }
	public EntityDodgeController DodgeController { get { return Get(ref dodgeController); } }
	public EntityGuardController GuardController { get { return Get(ref guardController); } }
	public EntityKnockbackController KnockbackController { get { return Get(ref knockbackController); } }
	public EntityDestinationController DestinationController { get { return Get(ref destinationController); } }
	public EntityLocomotionController LocomotionController { get { return Get(ref locomotionController); } }
	public EntityTargetController TargetController { get { return Get(ref targetController); } }
	public EntityColorController ColorController { get { return Get(ref colorController); } }
	public EntityVoiceController VoiceController { get { return Get(ref voiceController); } }
	public EntityModelLoader ModelLoader { get { return Get(ref modelLoader); } }
	public EntityFXController FXController { get { return Get(ref fxController); } }
	public EntityPassiveEffectController PassiveController { get { return Get(ref passiveController); } }
	public EntityNetworkController NetworkController { get { return Get(ref networkController); } }

	public Models.BattleCharacterModel ModelCharacter { get; private set; }

	public Transform LocalTransform
	{
		get { return transform; }
	}

	public int Element
	{
		get { return ModelCharacter != null ? ModelCharacter.element_id : 0; }
	}

	/// <summary>
	/// Villains are enemies; a hero's series comes from the thousands of its voice id.
	/// </summary>
	public Constants.CharaType Type
	{
		get
		{
			// A missing model also counts as an enemy. The series uses integer division: voice id
			// 3012 gives 3012 / 1000 = 3, so Teacher; 2012 gives 2, so Students.
			if (ModelCharacter == null || (Container != null && Container.Faction == AEntityContainer.Factions.Villains))
			{
				return Constants.CharaType.Enemy;
			}
			return ModelCharacter.voice_id / 1000 == 3 ? Constants.CharaType.Teacher : Constants.CharaType.Students;
		}
	}

	/// <summary>
	/// Loaded and alive; a fighter on the bench counts only when evenIfInactive.
	/// </summary>
	public bool IsValid(bool evenIfInactive = false)
	{
		// this != null uses Unity's test and short-circuits. A destroyed fighter is reported
		// invalid before its loader or death controller is touched.
		return this != null && (evenIfInactive || gameObject.activeInHierarchy) && ModelLoader.IsLoaded && !DeathController.IsDead;
	}

	public bool CanExecuteAction()
	{
		return IsValid() && AbilityController.CanAct;
	}

	/// <summary>
	/// Locked while knocked back, and in an attack, a skill or a guard until its override window
	/// opens, or in a dodge's dash; an order then waits in its buffer unless its command's rule lets it
	/// cut in.
	/// </summary>
	public bool IsInLockState
	{
		get
		{
			// Each controller is null-checked first, so a fighter without one is never locked by
			// it. An attack in None or End does not lock, so once it has ended, orders pass before
			// it reports Success. A dodge locks in both Dodge and AllowOverride; only None and End
			// free it.
			return (KnockbackController != null && KnockbackController.IsInKnockback)
				|| (SkillController != null && SkillController.IsExecuting && !SkillController.AllowCommandOverride)
				|| (AttackController != null && AttackController.State != AttackTriggerArea.AttackState.None
					&& AttackController.State != AttackTriggerArea.AttackState.End && !AttackController.AllowCommandOverride)
				|| (DodgeController != null && (DodgeController.dodgeState == EntityDodgeController.DodgeStates.Dodge
					|| DodgeController.dodgeState == EntityDodgeController.DodgeStates.AllowOverride))
				|| (GuardController != null && GuardController.guardState == EntityGuardController.GuardStates.Guard);
		}
	}

	public void Initialize(Models.BattleCharacterModel model)
	{
		ModelCharacter = model;
		CharacteristicsController.Initialize(model);
		if (SkillController != null)
		{
			SkillController.LoadSkills(model);
		}
	}

	/// <summary>
	/// Turns the fighter on the ground plane; a vertical or zero direction changes nothing.
	/// </summary>
	public void SetForward(Vector3 forward)
	{
		forward.y = 0f;
		// The threshold is on squared length, meaning a flattened length of 0.01. A direction
		// straight up, (0, 1, 0), flattens to zero and is ignored rather than normalized.
		if (forward.sqrMagnitude > 0.0001f)
		{
			transform.forward = forward.normalized;
		}
	}

	public void WarpToPosition(Vector3 position, Vector3 forward)
	{
		if (DestinationController != null)
		{
			// Any walk under way is stopped before the position is set. Vector3 is passed by
			// value, so the network message gets the forward with its height, while SetForward
			// flattens only its own copy.
			DestinationController.StopMove();
		}
		transform.position = position;
		SetForward(forward);
		NetworkController.SendAction_Warp(position, forward);
	}
}
