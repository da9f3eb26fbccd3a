using UnityEngine;

/// <summary>
/// Charging: held, the charge gains a level every LevelTime up to MaxLevel; released, its level is
/// what the next attack uses.
/// </summary>
public class EntityChargeController : MonoBehaviour
{
	public float LevelTime = 0.5f;
	public int MaxLevel = 3;

	public bool IsCharging { get; private set; }
	public int ReleasedLevel { get; private set; }

	private float chargeStartTime;
	private EntityController entity;

	void Awake()
	{
		entity = GetComponent<EntityController>();
	}

	public int ChargeLevel
	{
		get { return IsCharging ? Mathf.Min(MaxLevel, Mathf.FloorToInt((Time.time - chargeStartTime) / LevelTime)) : 0; }
	}

	public void StartCharge()
	{
		IsCharging = true;
		ReleasedLevel = 0;
		chargeStartTime = Time.time;
		entity.AnimationController.SetCharge(true);
		entity.FXController.LaunchFX(ModelFXAttacher.FXIds.Charge);
	}

	public void ReleaseCharge()
	{
		if (IsCharging)
		{
			ReleasedLevel = ChargeLevel;
			IsCharging = false;
		}
	}

	public void Reset()
	{
		IsCharging = false;
		ReleasedLevel = 0;
	}
}
