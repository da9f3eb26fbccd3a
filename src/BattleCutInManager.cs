using UnityEngine;

/// <summary>
/// Shows one cut-in at a time over the battle for CutInTime seconds.
/// </summary>
public class BattleCutInManager : SimpleSingleton<BattleCutInManager>
{
	/// <summary>
	/// The cut-ins that the attacks show (HitEffect_CutIn): a skill's and a full charge attack's.
	/// </summary>
	public enum BattleCutIns
	{
		None,
		Skill,
		ChargeAttack
	}

	public float CutInTime = 1f;

	public BattleCutIns CurrentCutIn { get; private set; }
	private float endTime;

	public void PlayCutIn(BattleCutIns cutIn)
	{
		CurrentCutIn = cutIn;
		endTime = Time.time + CutInTime;
	}

	void Update()
	{
		if (CurrentCutIn != BattleCutIns.None && Time.time >= endTime)
		{
			CurrentCutIn = BattleCutIns.None;
		}
	}
}
