/*
 * Runs the second battle tutorial: once the battle phase begins it clears player input, shows a
 * swipe explanation, points a tap prompt at the input-mode control, then walks through five
 * input-mode dialogs. Each step waits for the previous dialog coroutine to finish before the next
 * one starts.
 */
using UnityEngine;
using System.Collections.Generic;

public class SubTutorial_Battle002 : ABattleTutorialController
{
    public BattleTutorialManager.Actions CurrentAction { get; private set; }

    private static readonly List<TutorialDialog> SwipeDialogs = new List<TutorialDialog>()
    {
        new TutorialDialog() { ContentKey = "tutorial_battle002_input_001", FrameAnchor = TutorialDialog.FrameAnchors.Top }
    };
    private static readonly List<TutorialDialog> TapButtonDialogs = new List<TutorialDialog>()
    {
        new TutorialDialog() { ContentKey = "tutorial_battle002_input_002", FrameAnchor = TutorialDialog.FrameAnchors.Top }
    };

    private static readonly List<TutorialDialog> InputModelDialogs = new List<TutorialDialog>()
    {
        new TutorialDialog() { ContentKey = "tutorial_battle002_input_003", FrameAnchor = TutorialDialog.FrameAnchors.Top },
        new TutorialDialog() { ContentKey = "tutorial_battle002_input_004", FrameAnchor = TutorialDialog.FrameAnchors.Top },
        new TutorialDialog() { ContentKey = "tutorial_battle002_input_005", FrameAnchor = TutorialDialog.FrameAnchors.Top },
        new TutorialDialog() { ContentKey = "tutorial_battle002_input_006", FrameAnchor = TutorialDialog.FrameAnchors.Top },
        new TutorialDialog() { ContentKey = "tutorial_battle002_input_007", FrameAnchor = TutorialDialog.FrameAnchors.Top },
    };

    /// <summary>
    /// Runs only while the tutorial manager's current step is Battle_002.
    /// </summary>
    protected override bool ShouldStartTutorial()
    {
        return SimpleSingleton<TutorialManager>.GetInstance.CurrentStep == TutorialManager.TutorialSteps.Battle_002;
    }

    protected override System.Collections.IEnumerator DoTutorial_IE()
    {
        // Polls once per frame until the battle is active, so no dialog opens before combat
        // starts.
        while (!SimpleSingleton<BattlePhaseManager>.GetInstance.IsInBattle)
        {
            yield return null;
        }

        // Clears input held or queued during the wait so none of it carries over into the dialogs.
        ResetInput();

        // 操作説明
        yield return DisplayDialogs(SwipeDialogs);

        // マニュアルのタップ操作にフォーカス
        GameObject target = SimpleSingleton<BattleUIController>.GetInstance.InputModeContainer;
        // The tap prompt uses the single entry of TapButtonDialogs as its text and is anchored to
        // the input-mode container's transform.
        yield return DisplayTap(target.transform, TapButtonDialogs[0]);

        // 操作モード紹介
        yield return DisplayDialogs(InputModelDialogs);
    }

}
