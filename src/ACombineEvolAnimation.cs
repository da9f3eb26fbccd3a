/*
 * Plays a card or gadget combine/evolution animation on a UI Animator, then hides it. Load fetches
 * the card-frame bundle. DoAnim activates the Animator object and starts DoAnim_IE, which fills
 * the images through Initialize and runs the main and optional follow-up clips through the virtual
 * OnDoAnim_IE. It stops when they end or when the left mouse button is held. Subclasses name the
 * clips and reset their own state in Clear, which runs after each animation.
 */
using System.Collections;
using Models;
using TypeExtension;
using UnityEngine;

public abstract class ACombineEvolAnimation : MonoBehaviour
{
    #region Constants 

    protected const string Anim_Combine = "anim_Combine";
    protected const string Anim_Evolve = "evolution_plusultra";

    protected const string Anim_Result_Lv1 = "compose_good";
    protected const string Anim_Result_Lv2 = "compose_excellent";
    protected const string Anim_Result_Lv3 = "compose_amazing";

    #endregion


    public Animator Animator;
    public RectTransform BaseElementContainer;
    public UnityEngine.UI.RawImage ImageBG;
    public UnityEngine.UI.RawImage BaseMaterial;
    public UnityEngine.UI.RawImage ImageFG;
    public UnityEngine.UI.RawImage Frame;
    public UnityEngine.UI.RawImage FrameElement;

    #region Abstracts

    /// <summary>
    /// The main clip plays first and must be a layer-0 state, since OnDoAnim_IE waits on layer 0. A
    /// null or empty follow-up name skips the second stage.
    /// </summary>
    public abstract string AnimationName { get; }
    public abstract string FollowUpAnimationName { get; }

    #endregion

    #region Methods

    public virtual void Clear()
    {
    }

    public Coroutine DoAnim(IUserObject target)
    {
        Animator.gameObject.SetActive(true);
        return StartCoroutine(DoAnim_IE(target));
    }

    private Texture GetCardBG(UserCard card)
    {
        return AssetLoader.LoadAsset<Texture>(card.Card.CardBackgroundPath);
    }

    public Coroutine Load()
    {
        return StartCoroutine(Load_IE());
    }

    private IEnumerator Load_IE()
    {
        yield return AssetLoader.LoadBundleAsync("Textures/CardFrames");
    }

    #endregion

    #region Virutals

    /// <summary>
    /// True while the virtual animation sequence runs; DoAnim_IE polls it to know when to hide the
    /// animator.
    /// </summary>
    private bool isInAnim;

    protected virtual void Initialize(IUserObject target)
    {
        // Cards and gadgets get different layouts; a target of any other type, or null, leaves
        // every image untouched.
        if (target is UserCard)
        {
            // Card art keeps the current width and uses a fixed height of 640.
            BaseElementContainer.sizeDelta = new Vector2(
                BaseElementContainer.sizeDelta.x,
                640.0f);

            // Card

            UserCard userCard = target as UserCard;

            // BG
            ImageBG.texture = GetCardBG(userCard);
            ImageBG.gameObject.SetActiveSafe(true);
            ImageBG.enabled = true;

            // Material
            BaseMaterial.texture = AssetLoader.LoadAsset<Texture>(userCard.Card.IllustrationPath);

            // FG
            if (userCard.Card.fg_id > 0)
            {
                ImageFG.texture = AssetLoader.LoadAsset<Texture>(userCard.Card.CardForegroundPath);
                ImageFG.gameObject.SetActiveSafe(true);
                ImageFG.enabled = true;
            }
            else
            {
                // Without a positive fg_id the foreground is cleared and hidden, so a layer left
                // from an earlier target is not shown.
                ImageFG.texture = null;
                ImageFG.gameObject.SetActiveSafe(false);
                ImageFG.enabled = false;
            }

            // Border
            string borderPath;
            // The frame texture is chosen by element, padded to two digits: element_id 3 gives
            // evolution_frame03.
            borderPath = string.Format("Textures/CardFrames/evolution_frame{0:00}", userCard.Card.element_id);

            // Frame
            {
                {
                    // Border
                    Frame.enabled = true;
                }

                {
                    // Element frame
                    FrameElement.texture = AssetLoader.LoadAsset<Texture>(borderPath);
                    FrameElement.enabled = true;
                }
            }
        }
        else if (target is UserGadget)
        {
            // Gadgets are shown square, with the height set to the current width, and the
            // card-only layers are switched off.
            BaseElementContainer.sizeDelta = new Vector2(
                BaseElementContainer.sizeDelta.x,
                BaseElementContainer.sizeDelta.x);

            UserGadget userGadget = target as UserGadget;

            BaseMaterial.texture = AssetLoader.LoadAsset<Texture>(userGadget.Gadget.IllustrationPath);
            ImageBG.enabled = false;
            ImageFG.enabled = false;
            Frame.enabled = false;
            FrameElement.enabled = false;
        }
    }

    protected virtual IEnumerator OnDoAnim_IE(IUserObject target)
    {
        // Play takes effect on the next Animator update, so one frame passes before the state is
        // read. The first loop waits until layer 0 is in the clip, and the second until
        // normalizedTime reaches 1, the end of one pass.
        Animator.Play(AnimationName);
        yield return null;

        while (!Animator.GetCurrentAnimatorStateInfo(0).IsName(AnimationName))
            yield return null;
        while (Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
            yield return null;

        if (!string.IsNullOrEmpty(FollowUpAnimationName))
        {
            Animator.Play(FollowUpAnimationName);
            yield return null;

            while (!Animator.GetCurrentAnimatorStateInfo(0).IsName(FollowUpAnimationName))
                yield return null;
            // The follow-up is released at 95% of its length rather than at its end.
            while (Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.95f)
                yield return null;
        }


        yield break;
    }

    #endregion

    private IEnumerator _onDoAnim_IE(IUserObject target)
    {
        isInAnim = true;
        yield return StartCoroutine(OnDoAnim_IE(target));
        isInAnim = false;
    }

    private IEnumerator DoAnim_IE(IUserObject target)
    {
		Initialize(target);

        while (!Animator.gameObject.activeInHierarchy)
            yield return null;

        // This is started as a separate coroutine instead of being yielded, so this loop can keep
        // polling the mouse while it runs.
        StartCoroutine(_onDoAnim_IE(target));

        while (isInAnim)
        {
            if (Input.GetMouseButton(0))
                break;
            yield return null;
        }

        // This is reached when the sequence ends or the left button is held. Either way the
        // animator is hidden, and Clear resets subclass settings before the next DoAnim.
        Animator.gameObject.SetActive(false);

        Clear();
        yield break;
    }
}
