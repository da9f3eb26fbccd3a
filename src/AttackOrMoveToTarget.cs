/*
 * Runs an EntityPlayerAttackOrMoveCommand as a graph action: it is started on execute, then driven
 * each update until it stops reporting InProgress.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Marble")]
public class AttackOrMoveToTarget : MarbleAction
{
	/// <summary>
	/// One command instance is reused across every run of this task.
	/// </summary>
	EntityPlayerAttackOrMoveCommand cmd = new EntityPlayerAttackOrMoveCommand ();

	protected override AEntityCommand.ActionResult OnExecuteAction ()
	{
		cmd.StartCommand (Self.Entity);

		return AEntityCommand.ActionResult.InProgress;
	}

	protected override AEntityCommand.ActionResult OnUpdateAction()
	{
		AEntityCommand.ActionResult result = cmd.ExecuteCommand (Self.Entity, null);
		// Any result other than InProgress removes the command before the result is returned.
		if (result != AEntityCommand.ActionResult.InProgress) {
			cmd.OnRemoveCommand (Self.Entity);
		}
		return result;
	}
}
