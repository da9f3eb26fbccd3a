/*
 * Evolution version: it plays the single evolve clip with no follow-up and stores the result
 * object, so OnAnimEvolution can redraw the images with it. After Clear, Result is null and that
 * call changes nothing.
 */
using Models;
using TypeExtension;
using UnityEngine;

public class EvolAnimationController : ACombineEvolAnimation
{
    #region Function

    public EvolAnimationController() { }

    #endregion

    public override string AnimationName
    {
        get { return Anim_Evolve; }
    }
    public override string FollowUpAnimationName { 
        get { return string.Empty;}
    }

    IUserObject Result;

    public override void Clear()
    {
        Result = null;

        base.Clear();
    }

    public void OnAnimEvolution()
    {
        Initialize(Result);
    }

    public Coroutine DoAnim(IUserObject userObject, IUserObject result)
    {
        Result = result;

        return DoAnim(userObject);
    }
}
