using System;

/// <summary>
/// The phase of the battle: orders are taken only in the Battle phase.
/// </summary>
public class BattlePhaseManager : SimpleSingleton<BattlePhaseManager>
{
	public enum States
	{
		None,
		Start,
		Battle,
		Win,
		Lose
	}

	public States CurrentState { get; private set; }

	public bool IsInBattle
	{
		get { return CurrentState == States.Battle; }
	}

	public event Action<States> OnChangePhase;

	public void ChangePhase(States newState)
	{
		if (CurrentState != newState)
		{
			CurrentState = newState;
			if (OnChangePhase != null)
			{
				OnChangePhase(newState);
			}
		}
	}

	public void SetWin()
	{
		ChangePhase(States.Win);
	}

	public void SetLose()
	{
		ChangePhase(States.Lose);
	}
}
