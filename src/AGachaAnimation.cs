/*
 * Plays a gacha reveal: an opening animation, an optional pattern animation, then one rarity
 * cut-in and detail dialog per obtained object. PlayAnimation starts the PlayAnim_IE coroutine,
 * which first loads both animation prefabs through LoadGacha_IE and caches their Animators by
 * asset path. It then drives each stage with WaitForAnimEnd. Subclasses supply the two prefab
 * paths, the state names to play, and the detail-dialog hooks. Input is locked for the whole run
 * and unlocked only while a detail dialog is open or when the run ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class AGachaAnimation : MonoBehaviour
{
    // Game flow - START -> PATTERN -> BG -> cutin
    private const string START = "START";
    private const string BG = "BG";

    public Transform Holder;
    // Is currently playing?
    public bool IsPlaying { get; private set; }

    protected abstract string GachaObjectPath { get; }

    protected abstract string MiddleGachaObjectPath { get; }

    /// <summary>
    /// Cache of Animators keyed by prefab path, so later runs reuse the instantiated objects. An
    /// entry can hold a destroyed Animator, which compares equal to null and is then reloaded.
    /// </summary>
    private Dictionary<string, Animator> animatorForPaths = new Dictionary<string, Animator>();

    void Start()
    {
    }

    private void OnDestroy()
    {
    }

    /// <summary>
    /// Play the gacha animation
    /// </summary>
    /// <param name="objectCount">Count of objects</param>
    /// <param name="hasPatternAnim">Plays the pattern animation or not
    /// Character animations dont this anim, but Card and Gadget ones do.
    /// Set this to true to play this anim</param>
    /// <returns>Process instance</returns>
    protected Coroutine PlayAnimation(int objectCount, bool hasPatternAnim)
    {
        // A second call while a run is in progress starts nothing and returns null.
        if (!IsPlaying)
        {
            // Coroutines can only be started on an active GameObject, so the object is activated
            // first.
            gameObject.SetActive(true);
            return StartCoroutine(PlayAnim_IE(objectCount, hasPatternAnim));
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Does nothing for a null or empty path, and does nothing when a live Animator is already
    /// cached for the path. In those cases the caller's lookup finds no usable Animator and that
    /// stage is skipped.
    /// </summary>
    private IEnumerator LoadGacha_IE(string path)
    {
        if (!string.IsNullOrEmpty(path))
        {
            Animator animator;
            var isSuccess = animatorForPaths.TryGetValue(path, out animator);
            if (!isSuccess || animator == null)
            {
                // A loading indicator is shown while the asset is fetched asynchronously and
                // instantiated.
                DialogManager.OpenDialog_LoadingIcon();
                var operation = AssetLoader.LoadAssetAsync<GameObject>(path);
                yield return operation;
                var gachaObjPrefab = operation.GetAsset<GameObject>();
                var gachaObj = Instantiate(gachaObjPrefab);
                gachaObj.transform.SetParent(Holder, false);
                gachaObj.GetComponent<RectTransform>().Stretch();
                // The instance is parented without keeping world position, stretched to fill
                // Holder, and kept hidden until its stage plays.
                gachaObj.gameObject.SetActive(false);

                animator = gachaObj.GetComponent<Animator>();
                // A missing key is added, while an existing key whose Animator was destroyed is
                // overwritten, so Add never meets a duplicate key.
                if (!isSuccess)
                {
                    animatorForPaths.Add(path, animator);
                }
                else
                {
                    animatorForPaths[path] = animator;
                }
                DialogManager.CloseDialog_LoadingIcon();
            }
        }
    }

    /// <summary>
    /// Waits until the state on layer 0 has been entered and has played once through
    /// (normalizedTime reaches 1). When allowSkip is true, a left click in either wait jumps the
    /// state to its end and waits one more frame so that jump takes effect.
    /// </summary>
    private IEnumerator WaitForAnimEnd(Animator animator, string stateName, bool allowSkip)
    {
        bool skipped = false;
        // Play takes effect on a later frame, so the current state can still be the previous one
        // here.
        while (!animator.GetCurrentAnimatorStateInfo(0).IsName(stateName))
        {
            if (allowSkip && Input.GetMouseButtonDown(0))
            {
                skipped = true;
                break;
            }
            yield return null;
        }
        if (!skipped)
        {
            while (animator.GetCurrentAnimatorStateInfo(0).IsName(stateName) && animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
            {
                if (allowSkip && Input.GetMouseButtonDown(0))
                {
                    skipped = true;
                    break;
                }
                yield return null;
            }
        }
        if (skipped)
        {
            animator.Play(stateName, 0, 1.0f);
            yield return null;
        }

    }

    /// <summary>
    /// Play Gacha Animation IEnumerator
    /// </summary>
    /// <param name="objectCount">Count of Characters, Cards or Gadgets brought from gacha.</param>
    /// <returns>The <see cref="IEnumerator"/>.</returns>
    private IEnumerator PlayAnim_IE(int objectCount, bool hasPatternAnim)
    {
        // IsPlaying is set before any yield, so PlayAnimation refuses a second start even while
        // prefabs are still loading.
        IsPlaying = true;
        MonoSingleton<InputLocker>.GetInstance.Lock();

        Animator gachaAnimator = null;
        // The lookup is repeated after loading because LoadGacha_IE only fills the cache and
        // returns nothing.
        if (!animatorForPaths.TryGetValue(GachaObjectPath, out gachaAnimator) || gachaAnimator == null)
        {
            yield return StartCoroutine(LoadGacha_IE(GachaObjectPath));
            animatorForPaths.TryGetValue(GachaObjectPath, out gachaAnimator);
        }

        Animator middleAnimator = null;
        if (!animatorForPaths.TryGetValue(MiddleGachaObjectPath, out middleAnimator) || middleAnimator == null)
        {
            yield return StartCoroutine(LoadGacha_IE(MiddleGachaObjectPath));
            animatorForPaths.TryGetValue(MiddleGachaObjectPath, out middleAnimator);
        }

        if (gachaAnimator != null)
        {
            gachaAnimator.gameObject.SetActive(true);
            gachaAnimator.Play(START);
            // When a pattern animation follows, START cannot be skipped, so a click cannot jump
            // past the opening before the pattern stage begins.
            bool allowStartSkip = !hasPatternAnim;
            yield return StartCoroutine(WaitForAnimEnd(gachaAnimator, START, allowStartSkip));

            if (hasPatternAnim)
            {
                // After START ends, the pattern stage waits for a mouse release before it begins.
                while (!Input.GetMouseButtonUp(0))
                {
                    yield return null;
                }
                string patternAnimName = GetPatternAnimationName();
                gachaAnimator.Play(patternAnimName, 0, 0.0f);
                yield return StartCoroutine(WaitForAnimEnd(gachaAnimator, patternAnimName, true));
            }
        }

        if (middleAnimator != null)
        {
            // For each object, the BG state is restarted on the main animator, the object's rarity
            // cut-in plays, and then its detail dialog opens. For example, with objectCount 3 this
            // runs for indexes 0, 1 and 2.
            for (int i = 0; i < objectCount; i++)
            {
                if (gachaAnimator != null)
                {
                    gachaAnimator.gameObject.SetActive(true);
                    gachaAnimator.Play(BG);
                }

                string rarityAnimName = GetRarityAnimationName(i);
                middleAnimator.gameObject.SetActive(true);
                middleAnimator.Play(rarityAnimName, 0, 0.0f);
                // One frame passes after Play before the end of the rarity state is awaited.
                yield return null;
                yield return StartCoroutine(WaitForAnimEnd(middleAnimator, rarityAnimName, true));

                if (gachaAnimator != null)
                {
                    gachaAnimator.gameObject.SetActive(false);
                }

                OpenDetailsOfObjectIndex(i);
                middleAnimator.gameObject.SetActive(false);
                // Input is released only while the detail dialog is open, so the player can use it
                // and close it.
                MonoSingleton<InputLocker>.GetInstance.Unlock();

                while (IsDetailsOpen())
                {
                    yield return null;
                }

                // Input is relocked before the next object's cut-in, and stays locked until the
                // final Unlock below.
                MonoSingleton<InputLocker>.GetInstance.Lock();
            }
            middleAnimator.gameObject.SetActive(false);
        }

        MonoSingleton<InputLocker>.GetInstance.Unlock();
        IsPlaying = false;
    }

    /// <summary>
    /// Gets the name of animation played with "PATTERN" state.
    /// This is only called when the hasPatternAnim flag is set to true in PlayAnimation function.
    /// </summary>
    /// <returns></returns>
    protected abstract string GetPatternAnimationName();
    /// <summary>
    /// Gets the name of the animation played with "RARITY" state.
    /// </summary>
    /// <param name="objectIndex"></param>
    /// <returns></returns>
    protected abstract string GetRarityAnimationName(int objectIndex);

    /// <summary>
    /// Opens the detail dialog of the object obtained from the gacha, at the specified index.
    /// </summary>
    /// <param name="objectIndex">Zero-based object index.</param>
    protected abstract void OpenDetailsOfObjectIndex(int objectIndex);

    protected abstract bool IsDetailsOpen();

    /// <summary>
    /// Weighted draw over findData.RateDict: it returns a key with probability equal to its rate
    /// divided by the total of all rates. It returns 0 when no key is chosen.
    /// </summary>
    protected int DrawLots(Models.MasterData_GachaEffect findData)
    {
        var rateDict = new Dictionary<int, int>(findData.RateDict);
        var keys = new int[rateDict.Keys.Count];
        rateDict.Keys.CopyTo(keys, 0);
        var vals = new List<int>(rateDict.Values);
        int retID = 0;
        // アイテムIDのリストをシャッフル
        var shuffledIds = keys.OrderBy<int, Guid>(i => Guid.NewGuid()).ToArray();
        // Random.Range with integers excludes the maximum, so rateSum is uniform in 1..total. For
        // example, with rates {0:50, 1:30, 2:20}, rateSum is in 1..100.
        var rateSum = UnityEngine.Random.Range(0, vals.Sum()) + 1;

        for (int i = 0; i < shuffledIds.Length; i++)
        {
            // 値がマイナスになったら
            if (rateDict[shuffledIds[i]] >= rateSum)
            {
                retID = shuffledIds[i];
                break;
            }
            // Walking in the order [2,0,1] with rateSum 65: the rate 20 is less than 65, so
            // rateSum becomes 45. The next rate, 50, is at least 45, so key 0 is returned.
            rateSum -= rateDict[shuffledIds[i]];
        }

        return retID;
    }
}
