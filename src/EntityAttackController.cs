using UnityEngine;

/// <summary>
/// Attacks: each one plays the next state of the combo (or the charge attack of a released charge)
/// and hits the fighters in its AttackTriggerArea on the clip's Attack event. The attack ends when
/// the animator leaves the attack state machine, which also resets the combo.
/// </summary>
[RequireComponent(typeof(AttackTriggerArea))]
public class EntityAttackController : MonoBehaviour
{
	public const string ComboStateFormat = "Attack.Combo{0:00}";
	public const string ChargeStateFormat = "Attack.Charge{0:00}";

	/// <summary>
	/// The distance from which an attack starts without walking up to the target first.
	/// </summary>
	public float InitialRange = 2f;

	public AttackTriggerArea.AttackState State { get; private set; }
	public bool AllowCommandOverride { get; private set; }
	public int ComboIndex { get; private set; }

	private EntityController entity;
	private AttackTriggerArea area;
	private int currentAttackType;

	void Awake()
	{
		entity = GetComponent<EntityController>();
		area = GetComponent<AttackTriggerArea>();
	}

	void Start()
	{
		entity.AnimationController.OnAnimationEvent += OnAnimationEvent;
	}

	private AttackHolder Holder
	{
		get { return entity.ModelLoader.ModelInfos != null ? entity.ModelLoader.ModelInfos.AttackHolder : null; }
	}

	public bool IsInShortRange(EntityController target)
	{
		return target != null && (target.LocalTransform.position - entity.LocalTransform.position).magnitude <= InitialRange;
	}

	public void StartAction()
	{
		State = AttackTriggerArea.AttackState.None;
		AllowCommandOverride = false;
	}

	public AEntityCommand.ActionResult ExecuteAction(EntityController target)
	{
		return ExecuteAction(target, -1);
	}

	/// <summary>
	/// The first call starts the attack (the given combo index, else the next one of the combo);
	/// later calls report it until it has ended.
	/// </summary>
	public AEntityCommand.ActionResult ExecuteAction(EntityController target, int attackIndex)
	{
		if (State == AttackTriggerArea.AttackState.End)
		{
			return AEntityCommand.ActionResult.Success;
		}
		if (State != AttackTriggerArea.AttackState.None)
		{
			return AEntityCommand.ActionResult.InProgress;
		}
		if (!entity.CanExecuteAction() || !entity.AbilityController.CanAttack || entity.IsInLockState || Holder == null)
		{
			return AEntityCommand.ActionResult.Failure;
		}
		if (target != null && target.IsValid())
		{
			entity.SetForward(target.LocalTransform.position - entity.LocalTransform.position);
		}
		int chargeLevel = entity.ChargeController != null ? entity.ChargeController.ReleasedLevel : 0;
		string stateName;
		if (chargeLevel > 0)
		{
			State = AttackTriggerArea.AttackState.Charging;
			currentAttackType = (int)AttackHolder.AttackTypes.Attack_Charge_01 + chargeLevel - 1;
			stateName = string.Format(ChargeStateFormat, chargeLevel);
			entity.NetworkController.SendAction_Charge(entity.LocalTransform.position, entity.LocalTransform.forward, chargeLevel);
		}
		else
		{
			int index = attackIndex >= 0 ? attackIndex : ComboIndex;
			State = AttackTriggerArea.AttackState.Attacking;
			currentAttackType = (int)AttackHolder.AttackTypes.Attack_Combo_01 + index;
			ComboIndex = (index + 1) % Mathf.Max(1, Holder.ComboCount);
			stateName = string.Format(ComboStateFormat, index + 1);
			entity.NetworkController.SendAction_Attack(entity.LocalTransform.position, entity.LocalTransform.forward, index);
		}
		AllowCommandOverride = false;
		entity.AnimationController.Play(stateName);
		return AEntityCommand.ActionResult.InProgress;
	}

	public void EndAttack()
	{
		State = AttackTriggerArea.AttackState.None;
		AllowCommandOverride = false;
	}

	private void OnAnimationEvent(AnimatorEventDispatcher.AnimEvents eventType, AnimationEvent animEvent)
	{
		bool isAttacking = State == AttackTriggerArea.AttackState.Attacking || State == AttackTriggerArea.AttackState.Charging;
		if (eventType == AnimatorEventDispatcher.AnimEvents.Attack && isAttacking)
		{
			DoHit(currentAttackType);
		}
		else if (eventType == AnimatorEventDispatcher.AnimEvents.AllowCommandOverride && isAttacking)
		{
			AllowCommandOverride = true;
		}
		else if (eventType == AnimatorEventDispatcher.AnimEvents.ResetCombo)
		{
			ComboIndex = 0;
			if (isAttacking)
			{
				State = AttackTriggerArea.AttackState.End;
			}
		}
	}

	/// <summary>
	/// Hits with the model's attack of that type (AttackHolder.AttackTypes), when it has one.
	/// </summary>
	public void DoHit(int attackType)
	{
		AAttack attack = Holder != null ? Holder.GetAttackForType(attackType) : null;
		if (attack != null)
		{
			attack.DoAttack(entity, area.GetTargets(entity, attack));
		}
	}
}
