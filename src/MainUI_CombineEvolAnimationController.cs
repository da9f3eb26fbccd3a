/*
 * Menu that hosts the combine/evolution animation. The static Open methods store the target and
 * options in static fields, then open the menu. OnMenuActivate starts PlayAnim_IE, which reads
 * those fields. PlayAnim_IE locks input, loads and instantiates the animation prefab once per menu
 * instance, and plays the chosen controller's animation. It then closes the menu and unlocks
 * input. Because the stored values are static, only the latest Open call's values are used.
 */
using System.Collections;
using Models;
using TypeExtension;
using UnityEngine;

public class MainUI_CombineEvolAnimationController : AUIMenuEventListener
{
    public enum AnimTypes
    {
        Combine = 0,
        Evolve,
    }


    #region Inspectors

    public Transform AnimHolder;

    private GameObject AnimationObject;

    #endregion

    /// <summary>
    /// These are set by OpenCombine or OpenEvolution and read by PlayAnim_IE. Each Open sets only
    /// the fields its mode uses, so the others keep earlier values.
    /// </summary>
    private static AnimTypes NextAnimType = AnimTypes.Combine;

    #region Constants

    private static MainUI_CombineController.CombineSuccessTypes nextSuccessType = MainUI_CombineController.CombineSuccessTypes.Normal;
    private static IUserObject Target;
    private static IUserObject EvolResult;

    private static bool PlayMaxLuck;

    private const string AnimPath = "UIAnimations/CombineEvol/CombineEvolAnimation";

    #endregion

    /// <summary>
    /// Call this to open UI and play the combine animation.
    /// </summary>
    public static Coroutine OpenCombine(MainUI_CombineController.CombineSuccessTypes successType, IUserObject nextTarget, bool gotMaxLuck)
    {
        // Prepare next animation
        NextAnimType = AnimTypes.Combine;

        nextSuccessType = successType;
        Target = nextTarget;
        PlayMaxLuck = gotMaxLuck;

        // Open UI menu
        return MonoSingleton<UIMenuManager>.GetInstance.OpenMenu(UIMenuDefinitions.Menu.CombineEvolAnimation);
    }

    /// <summary>
    /// Call this to open UI and play the evolution animation.
    /// </summary>
    public static Coroutine OpenEvolution(IUserObject nextTarget, IUserObject result)
    {
        // Prepare next animation
        NextAnimType = AnimTypes.Evolve;
        nextSuccessType = MainUI_CombineController.CombineSuccessTypes.BonusLv2;
        Target = nextTarget;
        EvolResult = result;

        return MonoSingleton<UIMenuManager>.GetInstance.OpenMenu(UIMenuDefinitions.Menu.CombineEvolAnimation);
    }
    public override void OnMenuActivate()
    {
        base.OnMenuActivate();

        StartCoroutine( PlayAnim_IE() );
    }

    private IEnumerator PlayAnim_IE()
    {
        // Input stays locked until the menu closes at the end, including while the prefab loads.
        MonoSingleton<InputLocker>.GetInstance.Lock();
        DialogManager.OpenDialog_LoadingIcon();

        // The instantiated prefab is kept on this instance, so later openings skip the load.
        if (AnimationObject == null)
        {
            AssetBundleLoadAssetOperation<GameObject> operation = AssetLoader.LoadAssetAsync<GameObject>(AnimPath);
            yield return operation;
            var animObjPrefab = operation.GetAsset<GameObject>();

            if (animObjPrefab != null)
            {
                this.AnimationObject = Instantiate(animObjPrefab);
                // It is parented without keeping its world position, then stretched to fill the
                // holder.
                this.AnimationObject.transform.SetParent(AnimHolder, false);
                this.AnimationObject.GetComponent<RectTransform>().Stretch();

                // This waits for the card-frame bundle before any animation may need frame
                // textures.
                yield return this.AnimationObject.GetComponent<ACombineEvolAnimation>().Load();
            }
        }

        DialogManager.CloseDialog_LoadingIcon();

        // If the prefab failed to load, no animation plays, but the menu still closes and input
        // unlocks.
        if (this.AnimationObject != null)
        {
            switch (NextAnimType)
            {
                case AnimTypes.Combine:
        {
                    CombineAnimationController combineAnimController = this.AnimationObject.GetComponent<CombineAnimationController>();
                    yield return combineAnimController.DoAnim(Target, nextSuccessType, PlayMaxLuck);
                }
                    break;

                case AnimTypes.Evolve:
        {
                    EvolAnimationController evolAnimController = this.AnimationObject.GetComponent<EvolAnimationController>();
                    yield return evolAnimController.DoAnim(Target, EvolResult);
                }
                    break;

            }
        }

        MonoSingleton<UIMenuManager>.GetInstance.CloseCurrentMenu();
        MonoSingleton<InputLocker>.GetInstance.Unlock();

        yield break;
    }
}
