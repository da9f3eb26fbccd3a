/*
 * Gives the player's input a fixed table from action number to command object, and the
 * EntityCommands override returns that same table on every call.
 */
using System.Collections.Generic;

/// <summary>
/// The player's orders: each action maps to its command.
/// </summary>
public class EntityInput_Player : AEntityInput
{
	/// <summary>
	/// Keys are PlayerActions values cast to int, so a lookup needs the same cast; each action
	/// keeps one command instance, reused for every lookup.
	/// </summary>
	private readonly Dictionary<int, AEntityCommand> _entityActions = new Dictionary<int, AEntityCommand>()
	{
		{ (int)EntityCommandController.PlayerActions.Skill, new EntitySkillCommand() },
		{ (int)EntityCommandController.PlayerActions.Dodge, new EntityDodgeCommand() },
		{ (int)EntityCommandController.PlayerActions.Guard, new EntityGuardCommand() },
		{ (int)EntityCommandController.PlayerActions.Move, new EntityPlayerMoveCommand() },
		{ (int)EntityCommandController.PlayerActions.Attack, new EntityPlayerAttackOrMoveCommand() },
		{ (int)EntityCommandController.PlayerActions.Charge, new EntityPlayerChargeCommand() },
		{ (int)EntityCommandController.PlayerActions.ReleaseCharge, new EntityPlayerChargeReleaseCommand() }
	};

	public override Dictionary<int, AEntityCommand> EntityCommands
	{
		get { return _entityActions; }
	}
}
