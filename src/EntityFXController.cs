/*
 * Keeps one looping effect and colour tint on the entity for its highest-priority timed passive
 * effect, and places every FX it launches on the entity's model. The passive controller's launch
 * and stop events, hooked in Start, keep sortedEffects ordered by each effect's position in
 * PassivePriorityList. RefreshPassiveEffectFX then stops and starts the FX, swaps the tint and
 * raises OnStopPassiveFX/OnLaunchPassiveFX only when the type of the front entry changes.
 * OnDisable stops the loop FX and OnEnable relaunches it for the current effect. The LaunchFX
 * overloads work out a bone or default target and all play through the Transform-and-forward
 * overload.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class EntityFXController : MonoBehaviour
{
    EntityController entityController;

    public event System.Action<APassiveEffect> OnLaunchPassiveFX;
    public event System.Action<APassiveEffect> OnStopPassiveFX;
    
    AFXController CurrentPassiveFX;
    APassiveEffect currentPassiveEffect;
    
    /// <summary>
    /// Null until the model has finished loading, so callers such as LaunchFX(FXIds) must check it
    /// before use.
    /// </summary>
    public ModelFXAttacher ModelFXAttacher
    {
        get
        {
            if (entityController.ModelLoader.IsLoaded)
            {
                return entityController.ModelLoader.ModelInfos.ModelFXAttacher;
            }
            else
            {
                return null;
            }
        }
    }
    
    protected virtual void Awake()
    {
        entityController = GetComponent<EntityController>();
    }
    
    void Start()
    {
        // Without a passive controller no handler is attached, so sortedEffects stays empty and no
        // passive FX is ever shown.
        if (entityController.PassiveController != null)
        {
            entityController.PassiveController.OnLaunchPassiveEffect += PassiveController_OnLaunchPassiveEffect;
            entityController.PassiveController.OnStopPassiveEffect += PassiveController_OnStopPassiveEffect;
        }
    }
    
    void OnEnable()
    {
        // Relaunches the loop FX that OnDisable stopped; the tint pushed in RefreshPassiveEffectFX
        // is left in place by both OnDisable and OnEnable.
        if (currentPassiveEffect != null && currentPassiveEffect.LoopFXType != BattleFXManager.CommonFXTypes.None)
        {
            CurrentPassiveFX = SimpleSingleton<BattleFXManager>.GetInstance.GetFXForType(currentPassiveEffect.LoopFXType);
            if (CurrentPassiveFX != null)
            {
                this.LaunchFX(CurrentPassiveFX, currentPassiveEffect.LoopFXBone);
            }
        }
    }

    void OnDisable()
    {
        if (CurrentPassiveFX != null)
        {
            CurrentPassiveFX.Stop(false);
            CurrentPassiveFX = null;
        }
    }

    void PassiveController_OnStopPassiveEffect(APassiveEffect passiveEffect)
    {
        // Infinite effects are never inserted, so they are filtered here as well; removing the
        // front entry lets the next one become the shown effect.
        if (!passiveEffect.IsInfinite && sortedEffects.Contains(passiveEffect))
        {
            sortedEffects.Remove(passiveEffect);
            RefreshPassiveEffectFX();
        }
    }

    private void PassiveController_OnLaunchPassiveEffect(APassiveEffect passiveEffect)
    {
        // Only timed effects whose type appears in the priority list are tracked, which also keeps
        // the comparer from ever meeting an IndexOf result of -1.
        if (!passiveEffect.IsInfinite && PassiveEffectData.PassivePriorityList.Contains(passiveEffect.EffectType))
        {
            int index = sortedEffects.BinarySearch(passiveEffect, priorityComparer);
            // BinarySearch returns the bitwise complement of the insertion point when no entry of
            // equal priority exists. For example, with priorities [A, B, C] and a list of [A, C],
            // adding B returns ~1, so it is inserted at index 1 and the list becomes [A, B, C]. A
            // stays in front, so nothing visible changes.
            if (index < 0)
                index = ~index;
            sortedEffects.Insert(index, passiveEffect);

            RefreshPassiveEffectFX();
        }
        // Refresh may just have launched FX on an inactive object, and Unity won't call OnDisable
        // for it. Calling it directly stops that FX but keeps currentPassiveEffect, so OnEnable
        // can relaunch it later.
        if (!this.gameObject.activeInHierarchy)
        {
            OnDisable(); // make sure FX is cleared since game object is disabled and not executing OnDisable events.
        }
    }

    /// <summary>
    /// Sorted by ascending priority index, so element 0 is the effect whose FX and tint are shown.
    /// </summary>
    List<APassiveEffect> sortedEffects = new List<APassiveEffect>();

    public class PriorityComparer : Comparer<APassiveEffect>
    {

        public override int Compare(APassiveEffect x, APassiveEffect y)
        {
            int xIndex = PassiveEffectData.PassivePriorityList.IndexOf(x.EffectType);
            int yIndex = PassiveEffectData.PassivePriorityList.IndexOf(y.EffectType);

            return xIndex.CompareTo(yIndex);
        }
    }

    PriorityComparer priorityComparer = new PriorityComparer();

    /// <summary>
    /// Handle returned by PushColor for the active passive tint, which RemoveColor needs later; -1
    /// means no tint is pushed.
    /// </summary>
    int colorID = -1;

    void RefreshPassiveEffectFX()
    {
        APassiveEffect first = null;
        if (sortedEffects.Count > 0)
            first = sortedEffects[0];

        var effectType = first == null ? PassiveEffectData.PassiveEffects.None : first.EffectType;
        var currentEffectType = currentPassiveEffect == null ? PassiveEffectData.PassiveEffects.None : currentPassiveEffect.EffectType;


        // Work is redone only when the winning effect type changes. A newer effect of the same
        // type leaves the running FX and tint alone but becomes the current effect.
        if (effectType != currentEffectType)
        {
            if (CurrentPassiveFX != null)
            {
                CurrentPassiveFX.Stop();
                CurrentPassiveFX = null;
            }
            if (colorID >= 0)
            {
                entityController.ColorController.RemoveColor(colorID);
                colorID = -1;
            }

            if (currentPassiveEffect != null)
            {
                if (OnStopPassiveFX != null)
                    OnStopPassiveFX(currentPassiveEffect);
            }

            if (first != null)
            {
                if (first.LoopFXType != BattleFXManager.CommonFXTypes.None)
                {
                    CurrentPassiveFX = SimpleSingleton<BattleFXManager>.GetInstance.GetFXForType(first.LoopFXType);
                    if (CurrentPassiveFX != null)
                    {
                        this.LaunchFX(CurrentPassiveFX, first.LoopFXBone);
                    }
                }


                if (first.ModelColorInfos != null)
                {
                    this.colorID = entityController.ColorController.PushColor(first.ModelColorInfos, EntityColorController.ColorPriorities.PassiveEffect);
                }

                if (this.OnLaunchPassiveFX != null)
                    this.OnLaunchPassiveFX(first);
            }
        }

        currentPassiveEffect = first;
    }

    Transform _fxTarget;

    public virtual Transform FXTarget
    {
        get
        {
            // The pelvis bone is cached once found. Until the model has a bone attacher, the
            // lookup is retried on each access and the root transform is returned instead.
            if (_fxTarget == null)
            {
                if (this.entityController.ModelLoader.ModelInfos != null && this.entityController.ModelLoader.ModelInfos.ModelBoneAttacher != null)
                {
                    _fxTarget = this.entityController.ModelLoader.ModelInfos.ModelBoneAttacher.GetTransformForBone(ModelBoneAttacher.Bones.Pelvis);
                }
            }

            return _fxTarget != null ? _fxTarget : RootTarget;
        }
    }

    protected virtual Transform RootTarget
    {
        get { return entityController.LocalTransform; }
    }

    public virtual void LaunchFX(AFXController fx)
    {
        LaunchFX(fx, FXTarget, FXTarget.forward);
    }

    public virtual void LaunchFX(AFXController fx, Vector3 forward)
    {
        LaunchFX(fx, FXTarget, forward);
    }

    public virtual void LaunchFX(ModelFXAttacher.FXIds fxId)
    {
        if (this.ModelFXAttacher != null)
        {
            this.ModelFXAttacher.PlayFX(fxId);
        }
    }

    public virtual void LaunchFX(AFXController fx, ModelBoneAttacher.Bones bone)
    {
        Transform fxTarget = null;
        if (this.entityController.ModelLoader.ModelInfos != null && this.entityController.ModelLoader.ModelInfos.ModelBoneAttacher != null)
        {
            fxTarget = this.entityController.ModelLoader.ModelInfos.ModelBoneAttacher.GetTransformForBone(bone);
        }

        // Falls back to the pelvis or root target when the model isn't loaded or the requested
        // bone isn't found.
        if (fxTarget == null)
            fxTarget = FXTarget;

        LaunchFX(fx, fxTarget, fxTarget.forward);
    }

    public virtual void LaunchFX(AFXController fx, Transform fxTarget, Vector3 forward)
    {
        // A null fx is ignored, so callers may pass the result of a lookup without checking it.
        if (fx != null)
        {
            fx.transform.position = fxTarget.position;
            fx.transform.forward = forward;

            // A FollowTransform component, when present, keeps the FX on the target after this
            // initial placement.
            var follow = fx.GetComponent<FollowTransform>();
            if (follow != null)
            {
                follow.SetTarget(fxTarget);
            }

            fx.Play();
        }
    }
}
