/// <summary>
/// A way to win or lose the battle, told of each map that the battle enters and updated every frame
/// of the battle.
/// </summary>
public abstract class AEndGameCondition
{
	public abstract bool IsVerified { get; }

	public virtual void OnLevelLoaded()
	{
	}

	public virtual void Update()
	{
	}
}
