/*
 * Concrete commands that drive an entity's attack, dodge, guard and charge by delegating to the
 * entity's controllers. EntityMoveAndAttackCommand wraps an EntityAttackCommand: it first walks
 * toward a target that is out of short range, and only then starts and runs the attack.
 * EntityPlayerAttackOrMoveCommand wraps a move-and-attack command in turn. It picks a target once
 * and keeps attacking it, or, with no target, walks toward the directional arrow's transform. Most
 * commands tear down the controller state they started in OnRemoveCommand.
 */
using UnityEngine;

public class EntityAttackCommand : AEntityCommand
{
    /// <summary>
    /// Doubles the base buffer time, so 0.5 becomes 1.0; the dodge, guard and move-and-attack
    /// commands do the same.
    /// </summary>
    public override float BufferTime
    {
        get
        {
            return base.BufferTime * 2;
        }
    }

    /// <summary>
    /// While the attack controller allows override, any command replaces the attack; otherwise the
    /// base lock-state rule applies.
    /// </summary>
    public override bool IsOverridenByCommand(EntityController entity, EntityCommandController.Command command)
    {
        if (entity.AttackController.AllowCommandOverride )
        {
            return true;
        }
        return base.IsOverridenByCommand(entity, command);
    }

    /// <summary>
    /// Removing the command always ends the attack on the controller, whatever result the last
    /// execute returned.
    /// </summary>
    public override void OnRemoveCommand(EntityController entity)
    {
        base.OnRemoveCommand(entity);
        entity.AttackController.EndAttack();
    }


    /// <summary>
    /// The attack action is started on the controller before the base start, which returns true.
    /// </summary>
    public override bool StartCommand(EntityController entity)
    {
        entity.AttackController.StartAction();
        return base.StartCommand(entity);
    }

	/// <summary>
	/// Overload with an explicit target, used by the move-and-attack command with its stored
	/// target; the controller's result is returned unchanged.
	/// </summary>
	public ActionResult ExecuteCommand( EntityController entity , EntityController target )
	{
		return entity.AttackController.ExecuteAction( target );
	}

    /// <summary>
    /// Attacks whatever the target controller holds at this moment, which may be null; that case is
    /// passed on to ExecuteAction.
    /// </summary>
    public override ActionResult ExecuteCommand(EntityController entity, CommandParameters param)
	{
		EntityController target = entity.TargetController.Target;
		return ExecuteCommand( entity , target );
	}
}

public class EntityDodgeCommand : AEntityCommand
{

    public override float BufferTime
    {
        get
        {
            return base.BufferTime * 2;
        }
    }

    /// <summary>
    /// In the dodge's override window any non-dodge command replaces it; a repeated dodge falls
    /// back to the base lock-state rule.
    /// </summary>
    public override bool IsOverridenByCommand(EntityController entity, EntityCommandController.Command command)
    {
        if (entity.DodgeController.dodgeState == EntityDodgeController.DodgeStates.AllowOverride && command.playerAction != EntityCommandController.PlayerActions.Dodge)
        {
            return true;
        }
        return base.IsOverridenByCommand(entity, command);
    }

    public override void OnRemoveCommand(EntityController entity)
    {
        base.OnRemoveCommand(entity);
        entity.DodgeController.EndDodge();
    }

    public override bool StartCommand(EntityController entity)
    {
        return base.StartCommand(entity);
    }

    public override ActionResult ExecuteCommand(EntityController entity, CommandParameters param)
    {
        // Vector3Param carries the dodge direction.
        Vector3 dir = param.Vector3Param;
        return entity.DodgeController.DoDodge(dir);
    }
}

public class EntityGuardCommand : AEntityCommand
{
    public override float BufferTime
    {
        get
        {
            return base.BufferTime * 2;
        }
    }

    /// <summary>
    /// In the guard's override window any command replaces it; otherwise the base lock-state rule
    /// applies.
    /// </summary>
    public override bool IsOverridenByCommand(EntityController entity, EntityCommandController.Command command)
    {
        if (entity.GuardController.guardState == EntityGuardController.GuardStates.AllowOverride)
        {
            return true;
        }
        return base.IsOverridenByCommand(entity, command);
    }


    public override void OnRemoveCommand(EntityController entity)
    {
        base.OnRemoveCommand(entity);
        entity.GuardController.StopGuard();
    }

    public override ActionResult ExecuteCommand(EntityController entity, CommandParameters param)
    {
        // Vector3Param carries the guard direction; with no guard controller the command reports
        // Failure.
        Vector3 dir = param.Vector3Param;
        if(entity.GuardController != null)
            return entity.GuardController.DoGuard(dir);

        return ActionResult.Failure;
    }
}

public class EntityMoveAndAttackCommand : AEntityCommand
{
    /// <summary>
    /// True only when the latest execute left a move in progress; it is reset at the start of every
    /// execute.
    /// </summary>
    public bool IsMoving { get; private set; }
    /// <summary>
    /// Captured on the first execute and reused for every later attack step.
    /// </summary>
    private EntityController Target;
    public EntityAttackCommand AttackCommand = new EntityAttackCommand();
    public override float BufferTime
    {
        get
        {
            return base.BufferTime * 2;
        }
    }

    /// <summary>
    /// None means the attack has not begun; any other value makes later executes skip the range
    /// check and movement and go straight to the attack.
    /// </summary>
    private ActionResult LastAttackResult = ActionResult.None;

    private bool CheckFailure(EntityController entity)
    {
		if ( entity == null )
		{
			return true;
		}

        if (entity.AttackController == null)
        {
            return true;
        }

        if (entity.KnockbackController.IsInKnockback)
        {
            return true;
        }

        if (!entity.CanExecuteAction())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// While moving, anything but another Attack replaces this command; once attacking, the wrapped
    /// attack's override rule is checked first, then the base rule.
    /// </summary>
    public override bool IsOverridenByCommand(EntityController entity, EntityCommandController.Command command)
    {

        if (IsMoving && command.playerAction != EntityCommandController.PlayerActions.Attack)
        {
            return true;
        }

        if(!IsMoving && AttackCommand.IsOverridenByCommand(entity,command))
        {
            return true;
        }
        return base.IsOverridenByCommand(entity, command);
    }

    private ActionResult AutoMoveToTarget(EntityController entity,EntityController target, float range)
    {
          // Stops within the given range of the target's transform; a missing or invalid target,
          // or no destination controller, yields Failure.
          if(target != null && target.IsValid() && entity.DestinationController != null )
          {
              return entity.DestinationController.SetDestination( target.LocalTransform ,range );
          }
		
          return ActionResult.Failure;
    }

    public override void OnRemoveCommand(EntityController entity)
    {
        base.OnRemoveCommand(entity);
        // Only a move in progress is stopped, so an attack that never moved does not touch the
        // destination controller; an attack that has started is ended.
        if (IsMoving)
        {
            entity.DestinationController.StopMove();
        }
        if (LastAttackResult != ActionResult.None)
        {
            AttackCommand.OnRemoveCommand(entity);
        }
    }

    public override bool StartCommand(EntityController entity)
    {
        // Clearing the target and the attack result makes the next execute pick its target again
        // and redo the range check.
        Target = null;
        LastAttackResult = ActionResult.None;
        return base.StartCommand(entity);
    }


    public override ActionResult ExecuteCommand(EntityController entity, CommandParameters param)
    {
        return ExecuteCommand(entity, param, entity.TargetController.Target);
    }

    /// <summary>
    /// Trace: on the first call the target is out of short range and the move returns InProgress,
    /// so IsMoving is true and InProgress is returned while LastAttackResult stays None. Later
    /// calls recheck range until the target is close or the move result is Success or Failure. Then
    /// the attack is started and executed, and from there on every call only executes the attack.
    /// </summary>
    public ActionResult ExecuteCommand(EntityController entity, CommandParameters param,EntityController target)
    {
        IsMoving = false;
        if (LastAttackResult ==ActionResult.None )
        {
			Target = target;
            if (Target != null  && Target.IsValid() )
            {
                bool inShortRange = entity.AttackController.IsInShortRange(Target);

                if (!inShortRange )
                {
                    ActionResult mvRes = AutoMoveToTarget( entity , Target ,entity.AttackController.InitialRange );
                    IsMoving = (mvRes == ActionResult.InProgress );
                    if (  mvRes == ActionResult.InProgress)
                    {
                        return mvRes;
                    }
                }
            }


            // Reached with a null or invalid target too, so the attack is started even when no
            // target exists.
            AttackCommand.StartCommand(entity);
        }

        // Uses the stored Target, not the target argument, once the attack has started.
        LastAttackResult = AttackCommand.ExecuteCommand(entity, Target);
        return LastAttackResult;
    }
}


public class EntityPlayerAttackOrMoveCommand : AEntityCommand
{
    public EntityMoveAndAttackCommand AttackCommand = new EntityMoveAndAttackCommand();
    public enum State
    {
        None,
        Attacking,
    }

    /// <summary>
    /// None until a target is found; Attacking for the rest of the command.
    /// </summary>
    State state;
    EntityController CurrentTarget;

    /// <summary>
    /// While attacking, the wrapped command decides; before that, any command other than this same
    /// instance replaces it.
    /// </summary>
    public override bool IsOverridenByCommand(EntityController entity, EntityCommandController.Command command)
    {
        if(state == State.Attacking )
        { 
            return AttackCommand.IsOverridenByCommand(entity, command);
         }
        else
        {
            return ( command.EntityCommand != this );
        }
    }

    public override bool StartCommand(EntityController entity)
    {
        state = State.None;
        return base.StartCommand(entity);
    }
   

    public override void OnRemoveCommand(EntityController entity)
    {
        base.OnRemoveCommand(entity);

        if (state == State.Attacking)
        {
            AttackCommand.OnRemoveCommand(entity);
        }

        // The move is stopped in every state, since the arrow-walk path also sets a destination.
        if (entity.DestinationController != null)
        {
            entity.DestinationController.StopMove();
        }
    }

    public override ActionResult ExecuteCommand(EntityController entity, CommandParameters param)
    {
        // Targeting is refreshed first, and the closest essential enemy is the fallback; with a
        // target found, the state switches to Attacking within this same call.
        if (state == State.None)
        {
           entity.TargetController.DoTargetUpdate(true);
              EntityController target = entity.TargetController.Target;
              if(target == null)
              {
                  target = EnemyManager.GetInstance.GetClosestEssentialEnemyFromPos(entity.LocalTransform.position);
              }
              CurrentTarget = target;
             if(CurrentTarget != null)
             {
               AttackCommand.StartCommand( entity );
               state = State.Attacking;
             }        
        }

        if (state == State.Attacking)
        {

            // While the wrapped command is still walking, a newly selected target replaces the
            // current one and the wrapped command is restarted, so its next execute chases the new
            // target.
            if (AttackCommand.IsMoving)
            {
                EntityController newTarget = entity.TargetController.Target;
                if (newTarget != null && newTarget != CurrentTarget)
                {
                    CurrentTarget = newTarget;
                    AttackCommand.StartCommand( CurrentTarget );
                }
            }
            return AttackCommand.ExecuteCommand(entity, param , CurrentTarget );
        }

        // With no target at all, the entity walks toward the directional arrow's transform and
        // stops within 0.5; with no such transform or no destination controller, the result is
        // Failure.
        Transform arrowTarget = DirectionalArrowController.GetTargetTransform( entity.LocalTransform ); 
        if( arrowTarget!=null  && entity.DestinationController != null)
        {
            return entity.DestinationController.SetDestination( arrowTarget,0.5f);
        }
        return ActionResult.Failure;

    }
}

public class EntityPlayerChargeCommand : AEntityCommand
{
    /// <summary>
    /// No buffer time for charge.
    /// </summary>
    public override float BufferTime
    {
        get
        {
            return 0;
        }
    }

    /// <summary>
    /// Starts the charge and reports Success at once; without a charge controller it reports
    /// Failure.
    /// </summary>
    public override ActionResult ExecuteCommand(EntityController entity, CommandParameters param)
    {
        if (entity.ChargeController != null)
        {
            entity.ChargeController.StartCharge();
            return ActionResult.Success;
        }
        return ActionResult.Failure;
    }
}
