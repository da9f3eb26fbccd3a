/// <summary>
/// Enough of the quest's objective items were collected.
/// </summary>
public class EndGameCondition_Item : AEndGameCondition
{
	private readonly int requiredCount;

	public EndGameCondition_Item(int requiredCount)
	{
		this.requiredCount = requiredCount;
	}

	public override bool IsVerified
	{
		get { return SimpleSingleton<BattleDropManager>.GetInstance.ObjectiveItemCount >= requiredCount; }
	}
}
