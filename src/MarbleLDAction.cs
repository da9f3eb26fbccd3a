/*
 * Base for level actions: same result mapping as MarbleAction, but with no entity and no
 * CanExecute check, so the hooks always run.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

public abstract class MarbleLDAction : ActionTask
{
    public const string CategoryName = "Marble-LD";

    /// <summary>
    /// Only Success or Failure end the task; None and InProgress leave it running, so a hook that
    /// keeps returning None never ends it.
    /// </summary>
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
        DoEndAction(OnExecuteAction());
    }

    protected override sealed void OnUpdate()
    {
        base.OnUpdate();
        DoEndAction(OnUpdateAction());
    }

    protected virtual AEntityCommand.ActionResult OnExecuteAction()
    {
        return AEntityCommand.ActionResult.None;
    }

    protected virtual AEntityCommand.ActionResult OnUpdateAction()
    {
        return AEntityCommand.ActionResult.None;
    }
}
