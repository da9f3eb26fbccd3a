/*
 * Base for entity actions: it reads the acting entity from the blackboard and runs the subclass
 * hooks only while the entity can act. OnExecute and OnUpdate are sealed and map each hook result
 * onto EndAction, so Success and Failure end the task while None and InProgress keep it running.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

public abstract class MarbleAction : ActionTask
{
	public const string CategoryName = "Marble";

	/// <summary>
	/// Blackboard variable names; Self must hold the AEntityContainer these actions act on.
	/// </summary>
	public const string SelfName = "Self";
	public const string SelfTransformName = "SelfTransform";
	public const string SelfAnimatorName = "SelfAnimator";

	public AEntityContainer Self
	{
		get
		{
			return blackboard.GetValue<AEntityContainer>(SelfName);
		}
	}

	/// <summary>
	/// Rejects, in this order, a null container or entity, an inactive GameObject and a dead entity
	/// before asking the entity itself.
	/// </summary>
	public static bool IsValid(AEntityContainer loader)
    {
        if (loader == null)
        {
            return false;
        }
        if (loader.Entity == null)
        {
            return false;
        }
		if (!loader.Entity.gameObject.activeInHierarchy)
		{
			return false;
		}
        if (loader.Entity.DeathController.IsDead)
        {
            return false;
        }
        return loader.Entity.IsValid();
    }

	protected virtual bool CanExecute()
	{
		if (Self == null)
		{
			return false;
		}
		if (Self.Entity == null)
		{
			return false;
		}
		return true;
	}

	void DoEndAction(AEntityCommand.ActionResult result)
	{
		if (result == AEntityCommand.ActionResult.Failure || result == AEntityCommand.ActionResult.Success)
		{
			EndAction(result == AEntityCommand.ActionResult.Success);
		}
	}

	protected override sealed void OnExecute()
	{
		base.OnExecute();
		AEntityCommand.ActionResult result = AEntityCommand.ActionResult.Failure;
		// Any failed guard counts as Failure, so the task ends at once without calling the hook.
		if (CanExecute() && Self.Entity.CanExecuteAction())
		{
			result = OnExecuteAction();
		}
		DoEndAction(result);
	}
	
	protected override sealed void OnUpdate()
	{
		base.OnUpdate();
		AEntityCommand.ActionResult result = AEntityCommand.ActionResult.Failure;
		// Unlike OnExecute, CanExecute is not checked again here; Self and its Entity are taken as
		// having passed it when the task started.
		if (Self.Entity.CanExecuteAction())
		{
			result = OnUpdateAction();
		}
		DoEndAction(result);
	}

	/// <summary>
	/// The default None keeps the task running, which is why subclasses return
	/// base.OnExecuteAction() to hand control to OnUpdateAction.
	/// </summary>
	protected virtual AEntityCommand.ActionResult OnExecuteAction()
	{
		return AEntityCommand.ActionResult.None;
	}
	
	protected virtual AEntityCommand.ActionResult OnUpdateAction()
	{
		return AEntityCommand.ActionResult.None;
	}
}
