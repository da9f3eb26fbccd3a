/// <summary>
/// Runs a skill on the entity's current target. It reads the skill index from IntParam, the
/// animation ID from IntParam_01 and the input-direction flag from BoolParam. The SkillController's
/// result is returned, or Failure when there is no SkillController.
/// </summary>
public class EntitySkillCommand : AEntityCommand
{
    public override AEntityCommand.ActionResult ExecuteCommand(EntityController entity, AEntityCommand.CommandParameters param)
    {
        if (entity.SkillController != null)
        {
            EntityController skillTarget = entity.TargetController.Target;
            bool hasInputDirection = param.BoolParam;

            int skillIndex = param.IntParam;
            int animationID = param.IntParam_01;

            return entity.SkillController.ExecuteAction(skillTarget, skillIndex, animationID, hasInputDirection);
        }


        return AEntityCommand.ActionResult.Failure;
    }
}
