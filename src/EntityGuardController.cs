/*
 * Runs a timed guard action as a small state machine that moves forward on each DoGuard call. A
 * call from None turns the entity toward the guard direction, starts the swipe animation, sets the
 * guard outline and sends the guard over the network. Later calls in Guard add frame time until
 * GuardTime has passed, and animation events can also move the state to AllowOverride or End. A
 * call in End resets everything through StopGuard and reports success; OnDisable runs the same
 * reset.
 */
using UnityEngine;

[RequireComponent(typeof(EntityController), typeof(EntityAnimationController))]
public class EntityGuardController : MonoBehaviour {

    public enum GuardStates { None, Guard, AllowOverride, End }
    public GuardStates guardState { get; private set; }
    public bool IsGuarding { get; private set; }

    public Vector3 GuardDirection { get; private set; }

    /// <summary>
    /// Lets the outline be set and cleared at most once per guard, whatever the call order.
    /// </summary>
    bool IsInvincibleSet;
    float GuardingTime;

    const float GuardTime = 1.0f;

    private EntityController entityController;

    void Awake()
    {
        entityController = GetComponent<EntityController>();
    }
    
    void Start () {
        entityController.AnimationController.OnAnimationEvent += OnAnimationEvent;
    }

    void OnDisable()
    {
        StopGuard();
    }

    void setGuardEffect()
    {
        if (!IsInvincibleSet)
        {
            entityController.ColorController.SetOutlineColor(SimpleSingleton<BattleFXManager>.GetInstance.GuardOutlineColor);
            IsInvincibleSet = true;
        }
    }
    void unsetGuardEffect()
    {
        if (IsInvincibleSet)
        {
            entityController.ColorController.ClearOutlineColor();
            IsInvincibleSet = false;
        }
    }

    public void StopGuard()
    {
        entityController.AnimationController.SetSwipeAction(false);
        IsGuarding = false;
        unsetGuardEffect();
        guardState = GuardStates.None;
    }

    void OnAnimationEvent(AnimatorEventDispatcher.AnimEvents eventType, AnimationEvent animEvent)
    {
        // Animation events only change state while a guard is running, so events arriving after
        // StopGuard have no effect.
        if (eventType == AnimatorEventDispatcher.AnimEvents.AllowCommandOverride && guardState != GuardStates.None)
        {
            guardState = GuardStates.AllowOverride;
        }
        if (eventType == AnimatorEventDispatcher.AnimEvents.EndCommand_SwipeAction && guardState != GuardStates.None)
        {
            guardState = GuardStates.End;
        }
    }

    public AEntityCommand.ActionResult DoGuard(Vector3 direction)
    {
        // Failure returns without touching any guard already in progress.
        if (!entityController.CanExecuteAction() || !entityController.AbilityController.CanGuard)
        {
            return AEntityCommand.ActionResult.Failure;
        }

        if (guardState == GuardStates.None)
        {
            direction.Normalize();
            GuardDirection = direction;

            GuardingTime = 0.0f;

            setGuardEffect();

            entityController.SetForward(direction);
            entityController.AnimationController.SetSwipeAction(true);
            IsGuarding = true;

            guardState = GuardStates.Guard;
            entityController.NetworkController.SendAction_Guard(entityController.LocalTransform.position, direction);
        }
        else if (guardState == GuardStates.Guard)
        {
            // The timer only advances on calls made while in Guard, by that frame's delta. Called
            // once per frame at 60 fps, it reaches End after 60 calls.
            GuardingTime += Time.deltaTime;
            if (GuardingTime >= GuardTime)
            {
                guardState = GuardStates.End;
            }
        }
        else if (guardState == GuardStates.End)
        {
            StopGuard();
            return AEntityCommand.ActionResult.Success;
        }

        // AllowOverride has no branch of its own, so it reports InProgress like Guard but without
        // advancing the timer.
        return AEntityCommand.ActionResult.InProgress;
    }
}
