using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The first battle's lesson: move, then attack, each step ending when the level design reports it
/// done through the BattleTutorialManager.
/// </summary>
public class SubTutorial_Battle001 : ABattleTutorialController
{
	public BattleTutorialManager.Actions CurrentAction { get; private set; }

	private static readonly List<TutorialDialog> MoveDialogs = new List<TutorialDialog>()
	{
		new TutorialDialog() { ContentKey = "tutorial_battle001_move_001", FrameAnchor = TutorialDialog.FrameAnchors.Top },
		new TutorialDialog() { ContentKey = "tutorial_battle001_move_002", FrameAnchor = TutorialDialog.FrameAnchors.Top }
	};
	private static readonly List<TutorialDialog> AttackDialogs = new List<TutorialDialog>()
	{
		new TutorialDialog() { ContentKey = "tutorial_battle001_attack_001", FrameAnchor = TutorialDialog.FrameAnchors.Top }
	};
	private static readonly List<TutorialDialog> OutroDialogs = new List<TutorialDialog>()
	{
		new TutorialDialog() { ContentKey = "tutorial_battle001_end_001", FrameAnchor = TutorialDialog.FrameAnchors.Top }
	};

	private bool isActionDone;

	protected override bool ShouldStartTutorial()
	{
		return SimpleSingleton<TutorialManager>.GetInstance.CurrentStep == TutorialManager.TutorialSteps.Battle_001;
	}

	public void ReceivedEnd_Move()
	{
		isActionDone |= CurrentAction == BattleTutorialManager.Actions.Move;
	}

	public void ReceivedEnd_Attack()
	{
		isActionDone |= CurrentAction == BattleTutorialManager.Actions.Attack;
	}

	protected override IEnumerator DoTutorial_IE()
	{
		while (!SimpleSingleton<BattlePhaseManager>.GetInstance.IsInBattle)
		{
			yield return null;
		}

		ResetInput();
		yield return DisplayDialogs(MoveDialogs);
		yield return WaitForAction(BattleTutorialManager.Actions.Move);

		ResetInput();
		yield return DisplayDialogs(AttackDialogs);
		yield return WaitForAction(BattleTutorialManager.Actions.Attack);

		yield return DisplayDialogs(OutroDialogs);
	}

	/// <summary>
	/// The action is the one the level design asks for until it is reported done; a report of
	/// another action is ignored.
	/// </summary>
	private IEnumerator WaitForAction(BattleTutorialManager.Actions action)
	{
		isActionDone = false;
		CurrentAction = action;
		while (!isActionDone)
		{
			yield return null;
		}
		CurrentAction = BattleTutorialManager.Actions.None;
	}
}
