/// <summary>
/// Attack command for releasing a charge, with a 0.2-second buffer. Each execution first calls
/// ReleaseCharge on the charge controller unless the attack state is Charging, then runs the base
/// attack logic. When removed after it has started, it clears the animation charge flag and resets
/// the charge controller before the base cleanup.
/// </summary>
public class EntityPlayerChargeReleaseCommand : EntityAttackCommand
{
    public override float BufferTime
    {
        get
        {
            return 0.2f;
        }
    }

    public override void OnRemoveCommand(EntityController entity)
    {
        if (entity.AnimationController != null)
        {
            entity.AnimationController.SetCharge(false);
        }

        if (entity.ChargeController != null)
        {
            entity.ChargeController.Reset();
        }

        base.OnRemoveCommand(entity);
    }

    public override AEntityCommand.ActionResult ExecuteCommand(EntityController entity, AEntityCommand.CommandParameters param)
    {
        if (entity.AttackController.State != AttackTriggerArea.AttackState.Charging)
        {
            if (entity.ChargeController != null)
            {
                entity.ChargeController.ReleaseCharge();
            }
        }

        return base.ExecuteCommand(entity, param);
    }
}
