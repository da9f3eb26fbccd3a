/*
 * Combine version of the animation: it plays the combine clip, then a result clip picked by
 * success level, then an optional max-luck clip. Both settings are set by the three-argument
 * DoAnim and reset by Clear after each run.
 */
using System.Collections;
using Models;
using TypeExtension;
using UnityEngine;

public class CombineAnimationController : ACombineEvolAnimation
{
    #region Constants 

    private const string Anim_LuckMax = "luckmax";

    MainUI_CombineController.CombineSuccessTypes SuccessType = MainUI_CombineController.CombineSuccessTypes.Normal;

    #endregion

    #region Function

    public CombineAnimationController() {}

    #endregion

    public override string AnimationName { get { return Anim_Combine; } }

    /// <summary>
    /// BonusLv2 maps to the top result clip and BonusLv1 to the middle one. Normal or any other
    /// value maps to the lowest.
    /// </summary>
    public override string FollowUpAnimationName
    {
        get
        {
            switch (SuccessType)
            {
                case MainUI_CombineController.CombineSuccessTypes.BonusLv2:
                    return Anim_Result_Lv3;

                case MainUI_CombineController.CombineSuccessTypes.BonusLv1:
                    return Anim_Result_Lv2;

                case MainUI_CombineController.CombineSuccessTypes.Normal:
                default:
                    return Anim_Result_Lv1;
            }
        }
    } 

    private bool playLuckAnim;

    public override void Clear()
    {
        playLuckAnim = false;
        SuccessType = MainUI_CombineController.CombineSuccessTypes.Normal;
        base.Clear();
    }

    protected override IEnumerator OnDoAnim_IE(IUserObject target)
    {
        // The base main and follow-up clips run to completion first. The luck clip then uses the
        // same wait-for-state, wait-for-end pattern.
        yield return BaseOnDoAnim_IE(target);
        if (playLuckAnim)
        {
            this.Animator.Play(Anim_LuckMax);
            yield return null;

            while (!this.Animator.GetCurrentAnimatorStateInfo(0).IsName(Anim_LuckMax))
                yield return null;
            while (this.Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
                yield return null;
        }
        yield break;
    }

    [System.Diagnostics.DebuggerHidden]
    private IEnumerator BaseOnDoAnim_IE(IUserObject target)
    {
        return base.OnDoAnim_IE(target);
    }

    public Coroutine DoAnim(IUserObject userObject, MainUI_CombineController.CombineSuccessTypes successType, bool playMaxLuck)
    {
        // These are set before DoAnim because the coroutine it starts reads them.
        playLuckAnim = playMaxLuck;
        SuccessType = successType;
        return DoAnim(userObject);
    }
}
