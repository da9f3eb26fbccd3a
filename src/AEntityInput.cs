using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A source of orders for the fighter of its container (the player, an AI): while enabled it feeds
/// the container's EntityCommandController with the commands it maps to each action.
/// </summary>
[RequireComponent(typeof(EntityCommandController))]
public abstract class AEntityInput : MonoBehaviour
{
	private EntityController targetEntity;

	public abstract Dictionary<int, AEntityCommand> EntityCommands { get; }

	public EntityCommandController CommandController
	{
		get { return GetComponent<EntityCommandController>(); }
	}

	public AEntityContainer Container
	{
		get { return GetComponent<AEntityContainer>(); }
	}

	public EntityController TargetEntity
	{
		get
		{
			if (targetEntity == null && Container != null && Container.Entity != null)
			{
				targetEntity = Container.Entity;
				OnSetTargetEntity(targetEntity);
			}
			return targetEntity;
		}
	}

	protected virtual void OnEnable()
	{
		CommandController.SetInput(this);
	}

	protected virtual void OnDisable()
	{
		if (CommandController != null)
		{
			CommandController.ClearCommands();
			CommandController.SetInput(null);
		}
	}

	protected virtual void OnDestroy()
	{
		if (targetEntity != null)
		{
			OnUnsetTargetEntity(targetEntity);
		}
	}

	protected virtual void OnSetTargetEntity(EntityController target)
	{
	}

	protected virtual void OnUnsetTargetEntity(EntityController target)
	{
	}

	/// <summary>
	/// Orders a skill: which one, its animation, and whether it keeps the direction given rather
	/// than turning to the target.
	/// </summary>
	public void DoSkill(int skillIndex, int animationID, bool hasInputDirection)
	{
		AEntityCommand.CommandParameters parameters = new AEntityCommand.CommandParameters();
		parameters.IntParam = skillIndex;
		parameters.IntParam_01 = animationID;
		parameters.BoolParam = hasInputDirection;
		CommandController.AddCommand(EntityCommandController.PlayerActions.Skill, parameters);
	}
}
