/*
 * Supplies an AI-driven entity's input: a command map that holds only Attack, plus a NodeCanvas
 * behaviour tree that starts and stops with this component. The tree is instantiated from the
 * ModelInfos of the target entity's model once that model loads. Its blackboard then receives
 * references to this entity, the current player's transform and the entity's current target.
 * Subscriptions to PlayerManager's player-switch event and to the target controller's change event
 * keep those blackboard values current.
 */
using System.Collections.Generic;
using NodeCanvas.BehaviourTrees;
using UnityEngine;

public class EntityInput_AI : AEntityInput
{
    private GameObject BVRTreeObj;
    public BehaviourTreeOwner BVRTreeOwner;

    /// <summary>
    /// AddCommand drops any other action for AI entities, because it finds no entry for it here.
    /// </summary>
    private readonly Dictionary<int, AEntityCommand> _entityActions = new Dictionary<int, AEntityCommand>()
    {
        { (int)EntityCommandController.PlayerActions.Attack, new EntityPlayerAttackOrMoveCommand()}
    };

    public override Dictionary<int, AEntityCommand> EntityCommands
    {
        get
        {
            return _entityActions;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // BVRTreeOwner stays null until a model with a tree has loaded, unless it is assigned
        // beforehand.
        if (BVRTreeOwner != null)
        {
            if (!BVRTreeOwner.isRunning)
            {
                BVRTreeOwner.StartBehaviour();
            }

            BVRTreeOwner.gameObject.SetActive(true);
        }

        // Commands that were queued before enabling are discarded.
        CommandController.ClearCommands();

        // Removed first, as the model load may replay OnEnable while already enabled.
        SimpleSingleton<PlayerManager>.GetInstance.OnSwitchMyEntity -= OnSwitchCurrentPlayer;
        SimpleSingleton<PlayerManager>.GetInstance.OnSwitchMyEntity += OnSwitchCurrentPlayer;

        RefreshCurrentPlayerTarget();
        RefreshTarget();
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if (BVRTreeOwner != null)
        {
            if (BVRTreeOwner.isRunning)
            {
                BVRTreeOwner.StopBehaviour();
            }

            BVRTreeOwner.gameObject.SetActive(false);
        }

        // The handler is unsubscribed only when a PlayerManager instance exists.
        if (ASingleton<PlayerManager>.HasInstance())
        {
            SimpleSingleton<PlayerManager>.GetInstance.OnSwitchMyEntity -= OnSwitchCurrentPlayer;
        }
    }

    protected override void OnSetTargetEntity(EntityController target)
    {
        base.OnSetTargetEntity(target);

        // The entity's model loading creates the tree, and a change of target refreshes the
        // blackboard target.
        target.ModelLoader.AddModelLoadedEvent(OnEntityModelLoaded);
        if (target.TargetController != null)
        {
            target.TargetController.OnChangeTarget += RefreshTarget;
        }
    }

    protected override void OnUnsetTargetEntity(EntityController target)
    {
        base.OnUnsetTargetEntity(target);

        target.ModelLoader.RemoveModelLoadedEvent(OnEntityModelLoaded);
        if (target.TargetController != null)
        {
            target.TargetController.OnChangeTarget -= RefreshTarget;
        }
    }

    private void OnEntityModelLoaded(ModelInfos modelInfos)
    {
        // Only one tree is created. Later model loads are ignored while BVRTreeObj exists.
        if (BVRTreeObj == null
            && modelInfos != null
            && modelInfos.BVRTree != null)
        {
            BVRTreeObj = GameObject.Instantiate(modelInfos.BVRTree.gameObject);
            BVRTreeObj.transform.SetParent(transform, false);

            BVRTreeOwner = BVRTreeObj.GetComponent<BehaviourTreeOwner>();
            // These keys must match the variable names the tree's blackboard uses.
            BVRTreeOwner.blackboard.SetValue("Self", Container);
            BVRTreeOwner.blackboard.SetValue("SelfTransform", Container.Entity.LocalTransform);
            BVRTreeOwner.blackboard.SetValue("SelfAnimator", modelInfos.Animator);

            // The enable or disable path is re-run so that the new tree's running state and active
            // flag match this component, and its player and target entries get filled in.
            if (this.enabled)
            {
                OnEnable();
            }
            else
            {
                OnDisable();
            }
        }
    }

    private void RefreshCurrentPlayerTarget()
    {
        if (BVRTreeOwner != null)
        {
            Transform currPlayerTransform = null;

            if (SimpleSingleton<PlayerManager>.GetInstance.MyPlayer != null
                && SimpleSingleton<PlayerManager>.GetInstance.MyPlayer.Entity != null)
            {
                currPlayerTransform = SimpleSingleton<PlayerManager>.GetInstance.MyPlayer.Entity.LocalTransform;
            }

            // Null is written when there is no player, which clears any stale transform.
            BVRTreeOwner.blackboard.SetValue("CurrentPlayerTransform", currPlayerTransform);
        }
    }

    private void OnSwitchCurrentPlayer(AEntityContainer newPlayer)
    {
        RefreshCurrentPlayerTarget();
    }

    private void RefreshTarget()
    {
        if (BVRTreeOwner != null)
        {
            AEntityContainer target = null;
            Transform targetTransform = null;

            // Both entries are set to null when there is no target.
            if (this.TargetEntity.TargetController != null && this.TargetEntity.TargetController.Target != null)
            {
                target = this.TargetEntity.TargetController.TargetContainer;
                targetTransform = this.TargetEntity.TargetController.Target.LocalTransform;
            }

            BVRTreeOwner.blackboard.SetValue("TargetEntity", target);
            BVRTreeOwner.blackboard.SetValue("TargetTransform", targetTransform);
        }
    }
}
