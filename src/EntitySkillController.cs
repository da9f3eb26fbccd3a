using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The fighter's active skills: a skill costs its SP, plays its animation, hits on the clip's Skill
/// event and ends when the animator leaves the skill state machine.
/// </summary>
public class EntitySkillController : MonoBehaviour
{
	public const string SkillStateFormat = "Skill.Skill{0:00}";
	public const int SkillVoiceType = 3;

	public class SkillData
	{
		public int AnimationID;
		public int SPCost;
	}

	public class ActiveSkill
	{
		public SkillData SkillData;
		public EntityController Owner;

		public bool HasEnoughSP
		{
			get { return Owner.CharacteristicsController.CurrSP >= SkillData.SPCost; }
		}
	}

	public List<ActiveSkill> ActiveSkillList = new List<ActiveSkill>();

	public bool IsExecuting { get; private set; }
	public bool AllowCommandOverride { get; private set; }

	private EntityController entity;
	private bool isOrderRunning;
	private int lastExecutionFrame;
	private int currentSkillIndex;

	void Awake()
	{
		entity = GetComponent<EntityController>();
	}

	void Start()
	{
		entity.AnimationController.OnAnimationEvent += OnAnimationEvent;
	}

	/// <summary>
	/// The skills of the fighter's model, in its order.
	/// </summary>
	public void LoadSkills(Models.BattleCharacterModel model)
	{
		ActiveSkillList.Clear();
		foreach (Models.MasterData_ActiveSkill skill in model.ActiveSkills)
		{
			SkillData data = new SkillData { AnimationID = skill.anim_id, SPCost = skill.sp_cost };
			ActiveSkillList.Add(new ActiveSkill { SkillData = data, Owner = GetComponent<EntityController>() });
		}
	}

	/// <summary>
	/// Called every frame while the order runs. A call that does not follow one of the frame before
	/// for the same skill (an order dropped or a new order) starts the skill.
	/// </summary>
	public AEntityCommand.ActionResult ExecuteAction(EntityController target, int skillIndex, int animationID, bool hasInputDirection)
	{
		bool isContinuing = isOrderRunning && lastExecutionFrame == Time.frameCount - 1 && skillIndex == currentSkillIndex;
		lastExecutionFrame = Time.frameCount;
		if (isContinuing)
		{
			isOrderRunning = IsExecuting;
			return IsExecuting ? AEntityCommand.ActionResult.InProgress : AEntityCommand.ActionResult.Success;
		}
		if (skillIndex < 0 || skillIndex >= ActiveSkillList.Count || !ActiveSkillList[skillIndex].HasEnoughSP
			|| !entity.CanExecuteAction() || !entity.AbilityController.CanSkill || entity.IsInLockState)
		{
			isOrderRunning = false;
			return AEntityCommand.ActionResult.Failure;
		}
		if (!hasInputDirection && target != null && target.IsValid())
		{
			entity.SetForward(target.LocalTransform.position - entity.LocalTransform.position);
		}
		entity.CharacteristicsController.SubSP(ActiveSkillList[skillIndex].SkillData.SPCost);
		currentSkillIndex = skillIndex;
		isOrderRunning = true;
		IsExecuting = true;
		AllowCommandOverride = false;
		entity.AnimationController.Play(string.Format(SkillStateFormat, animationID));
		entity.VoiceController.SetBattleVoice(SkillVoiceType, EntityVoiceController.VoicePriorities.Skill);
		entity.NetworkController.SendAction_Skill(entity.LocalTransform.position, entity.LocalTransform.forward, skillIndex, animationID);
		return AEntityCommand.ActionResult.InProgress;
	}

	/// <summary>
	/// Ends the skill at once, as a copy does when its owner's next action comes in.
	/// </summary>
	public void EndSkill()
	{
		IsExecuting = false;
		AllowCommandOverride = false;
	}

	private void OnAnimationEvent(AnimatorEventDispatcher.AnimEvents eventType, AnimationEvent animEvent)
	{
		if (!IsExecuting)
		{
			return;
		}
		if (eventType == AnimatorEventDispatcher.AnimEvents.Skill)
		{
			entity.AttackController.DoHit((int)AttackHolder.AttackTypes.Attack_Skill_01 + currentSkillIndex);
		}
		else if (eventType == AnimatorEventDispatcher.AnimEvents.AllowCommandOverride)
		{
			AllowCommandOverride = true;
		}
		else if (eventType == AnimatorEventDispatcher.AnimEvents.EndCommand_Skill)
		{
			EndSkill();
		}
	}
}
