using UnityEngine;

/// <summary>
/// A player reached the target area of the current map: the collider of its object tagged "Finish".
/// </summary>
public class EndGameCondition_TargetArea : AEndGameCondition
{
	public const string TargetAreaTag = "Finish";

	private Collider targetArea;
	private bool isReached;

	public override bool IsVerified
	{
		get { return isReached; }
	}

	public override void OnLevelLoaded()
	{
		isReached = false;
		targetArea = null;
		GameObject map = SimpleSingleton<BattleMapLoader>.GetInstance.CurrentMap;
		if (map != null)
		{
			foreach (Collider area in map.GetComponentsInChildren<Collider>(true))
			{
				if (area.CompareTag(TargetAreaTag))
				{
					targetArea = area;
				}
			}
		}
	}

	public override void Update()
	{
		if (targetArea != null && !isReached)
		{
			isReached = SimpleSingleton<PlayerManager>.GetInstance.Players.Exists(x => x.IsValid() && targetArea.bounds.Contains(x.Entity.LocalTransform.position));
		}
	}
}
