using UnityEngine;

/// <summary>
/// Shows one cut-in at a time over the battle for CutInTime seconds.
/// </summary>
public class BattleCutInManager : SimpleSingleton<BattleCutInManager>
{
	public enum BattleCutIns
	{
		None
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
