using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools of effects, one per prefab, and the battle's common effects and colours.
/// </summary>
public class BattleFXManager : SimpleSingleton<BattleFXManager>
{
	public enum CommonFXTypes
	{
		None,
		GuardHit,
		PlayerSwitch,
		Burn,
		Poison,
		Freeze,
		Stun,
		Regen,
		StatUp,
		StatDown
	}

	[Serializable]
	public class CommonFX
	{
		public CommonFXTypes Type;
		public AFXController Prefab;
	}

	public List<CommonFX> CommonFXs = new List<CommonFX>();
	public Color GuardOutlineColor = new Color(0.3f, 0.6f, 1f);
	public EntityColorController.ColorInfos ColorInfos_AttackPreparation = new EntityColorController.ColorInfos { From = Color.black, To = Color.red, FadeInTime = 0.1f, FadeOutTime = 0.1f, Time = 0.5f };

	private readonly Dictionary<AFXController, PoolSystem<AFXController>> pools = new Dictionary<AFXController, PoolSystem<AFXController>>();

	private PoolSystem<AFXController> GetPool(AFXController prefab)
	{
		PoolSystem<AFXController> pool;
		if (!pools.TryGetValue(prefab, out pool))
		{
			pool = new PoolSystem<AFXController>();
			pool.GeneratePoolFromPrefab(prefab, 0, transform);
			pools.Add(prefab, pool);
		}
		return pool;
	}

	public void GeneratePoolFromPrefab(AFXController prefab, int count)
	{
		if (prefab != null)
		{
			GetPool(prefab).SetPoolCount(count);
		}
	}

	/// <summary>
	/// A free instance of the prefab, made when all are in use; null for no prefab.
	/// </summary>
	public AFXController GetFXFromPrefab(AFXController prefab)
	{
		return prefab == null ? null : GetPool(prefab).Get();
	}

	/// <summary>
	/// Null when the scene gives no prefab for that type.
	/// </summary>
	public AFXController GetFXForType(CommonFXTypes type)
	{
		CommonFX commonFX = CommonFXs.Find(x => x.Type == type);
		return commonFX == null ? null : GetFXFromPrefab(commonFX.Prefab);
	}
}
