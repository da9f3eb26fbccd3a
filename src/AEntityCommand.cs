/*
 * Base class for entity commands: a command is started, executed with a result of None, Success,
 * Failure or InProgress, ended and removed, and it decides whether a newly issued command may
 * replace it. Defaults succeed at once and do nothing.
 */
using UnityEngine;

public abstract class AEntityCommand
{
    public enum ActionResult
    {
        None,
        Success,
        Failure,
        InProgress
    }

    public class CommandParameters
    {
        public float FloatParam;
        public Vector3 Vector3Param;
        public EntityController CustomEntityParam;
        public bool BoolParam;
        public int IntParam;
        public int IntParam_01;
    }

    public virtual float BufferTime { get { return 0.5f; } }

    /// <summary>
    /// While the entity is locked, only an UnlockState command may replace this one; otherwise any
    /// command may.
    /// </summary>
    public virtual bool IsOverridenByCommand(EntityController entity, EntityCommandController.Command command)
    {
        if(entity.IsInLockState)
        {
            return command.playerAction == EntityCommandController.PlayerActions.UnlockState;
        }

        return true;
    }

	public virtual bool StartCommand( EntityController entity ) {
        return true;
	}

    public virtual ActionResult ExecuteCommand(EntityController entity, CommandParameters param)
    {
        return ActionResult.Success;
    }

    public virtual void EndCommand(EntityController entity, CommandParameters param)
    {

    }

    public virtual void OnRemoveCommand(EntityController entity)
    {

    }
	
}
