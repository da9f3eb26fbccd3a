using UnityEngine;

/// <summary>
/// A status effect on a fighter: it starts when launched, acts on each tick, and stops when its time
/// runs out (an infinite one runs until stopped).
/// </summary>
public abstract class APassiveEffect
{
	public abstract PassiveEffectData.PassiveEffects EffectType { get; }

	public virtual BattleFXManager.CommonFXTypes LoopFXType { get { return BattleFXManager.CommonFXTypes.None; } }
	public virtual ModelBoneAttacher.Bones LoopFXBone { get { return ModelBoneAttacher.Bones.Pelvis; } }
	public virtual EntityColorController.ColorInfos ModelColorInfos { get { return null; } }

	public float TimeRemaining { get; private set; }
	public float TickTime { get; private set; }
	public float EffectValue { get; private set; }
	public bool IsRunning { get; private set; }

	public bool IsInfinite
	{
		get { return float.IsPositiveInfinity(TimeRemaining); }
	}

	protected EntityController Entity { get; private set; }

	private float tickElapsed;

	public void LaunchEffect(EntityController entity, float effectTime, float tickTime, float effectValue)
	{
		Entity = entity;
		TimeRemaining = effectTime;
		TickTime = tickTime;
		EffectValue = effectValue;
		IsRunning = true;
		OnStart();
	}

	public void UpdateEffect()
	{
		if (!IsRunning)
		{
			return;
		}
		float deltaTime = Mathf.Min(Time.deltaTime, TimeRemaining);
		TimeRemaining -= deltaTime;
		if (TickTime > 0f)
		{
			tickElapsed += deltaTime;
			while (tickElapsed >= TickTime && IsRunning)
			{
				tickElapsed -= TickTime;
				OnTick();
			}
		}
	}

	public void StopEffect()
	{
		if (IsRunning)
		{
			IsRunning = false;
			OnStop();
		}
	}

	/// <summary>
	/// The fighter's object was switched on or off; what the effect does to the fighter stays.
	/// </summary>
	public virtual void OnEnable()
	{
	}

	public virtual void OnDisable()
	{
	}

	protected virtual void OnStart()
	{
	}

	protected virtual void OnTick()
	{
	}

	protected virtual void OnStop()
	{
	}
}
