using UnityEngine;

/// <summary>
/// A time spent in the battle on the current map: met once it has passed, a survival as a win
/// condition, a time limit as a lose condition.
/// </summary>
public class EndGameCondition_Timer : AEndGameCondition
{
	public enum TimerDesign
	{
		Survive
	}

	private readonly float duration;
	private float elapsedTime;

	public EndGameCondition_Timer(float duration, TimerDesign design)
	{
		this.duration = duration;
	}

	public override bool IsVerified
	{
		get { return elapsedTime >= duration; }
	}

	public override void OnLevelLoaded()
	{
		elapsedTime = 0f;
	}

	public override void Update()
	{
		elapsedTime += Time.deltaTime;
	}
}
