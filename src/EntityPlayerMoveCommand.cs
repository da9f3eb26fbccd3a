/*
 * Move command that passes the input vector from Vector3Param to the locomotion controller and
 * succeeds in the same frame. It fails only when the entity has no locomotion controller. A zero
 * vector is passed as Vector3.zero.
 */
using UnityEngine;

public class EntityPlayerMoveCommand : AEntityCommand
{
    #region Property
    public override float BufferTime
    {
        get
        {
            // With a zero buffer, a move that has not started by the second frame is dropped.
            return 0.0f;
        }
    }
    #endregion

    #region Helper
    private Vector3 GetMoveVector(AEntityCommand.CommandParameters param)
    {
        Vector3 moveVector = param.Vector3Param;

        if (moveVector.sqrMagnitude > 0.0f)
        {
            // A nonzero vector goes through MathHelper.VecClamp with bounds 0.5 and 1.0 before it
            // is used.
            MathHelper.VecClamp(ref moveVector, 0.5f, 1.0f);

            return moveVector;
        }
        else
        {
            return Vector3.zero;
        }
    }
    #endregion

    public override AEntityCommand.ActionResult ExecuteCommand(EntityController entity, AEntityCommand.CommandParameters param)
    {
        if (entity.LocomotionController != null)
        {
            Vector3 moveVector = GetMoveVector(param);
           
            entity.LocomotionController.Move(moveVector);

            return AEntityCommand.ActionResult.Success;
        }

        return AEntityCommand.ActionResult.Failure;
    }
}
