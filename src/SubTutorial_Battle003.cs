/*
 * Runs the third battle tutorial: after the battle starts it explains input modes, waits for a
 * boss-spawn notification, forces manual input while showing boss advice, then restores the
 * player's previous input type. The waitForBoss flag links the coroutine to
 * ReceiveAction_BossSpawnFinished, which another object must call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SubTutorial_Battle003 : ABattleTutorialController
{
    public BattleTutorialManager.Actions CurrentAction { get; private set; }

    private static readonly List<TutorialDialog> InputModelDialogs = new List<TutorialDialog>()
    {
        new TutorialDialog() { ContentKey = "tutorial_battle003_input_001", FrameAnchor = TutorialDialog.FrameAnchors.Top },
        new TutorialDialog() { ContentKey = "tutorial_battle003_input_002", FrameAnchor = TutorialDialog.FrameAnchors.Top },
        new TutorialDialog() { ContentKey = "tutorial_battle003_input_003", FrameAnchor = TutorialDialog.FrameAnchors.Top },
    };
    private static readonly List<TutorialDialog> BossDialogs = new List<TutorialDialog>()
    {
        new TutorialDialog() { ContentKey = "tutorial_battle003_boss_001", FrameAnchor = TutorialDialog.FrameAnchors.Top },
        new TutorialDialog() { ContentKey = "tutorial_battle003_boss_002", FrameAnchor = TutorialDialog.FrameAnchors.Top },
        new TutorialDialog() { ContentKey = "tutorial_battle003_boss_003", FrameAnchor = TutorialDialog.FrameAnchors.Top },
        new TutorialDialog() { ContentKey = "tutorial_battle003_boss_004", FrameAnchor = TutorialDialog.FrameAnchors.Top },
        new TutorialDialog() { ContentKey = "tutorial_battle003_boss_005", FrameAnchor = TutorialDialog.FrameAnchors.Top }
    };

    /// <summary>
    /// True only while the coroutine is waiting for the boss; cleared by
    /// ReceiveAction_BossSpawnFinished.
    /// </summary>
    private bool waitForBoss = false;

    protected override bool ShouldStartTutorial()
    {
        return SimpleSingleton<TutorialManager>.GetInstance.CurrentStep == TutorialManager.TutorialSteps.Battle_003;
    }

    /// <summary>
    /// Takes effect only after the input-mode dialogs end; an earlier call is overwritten when the
    /// coroutine sets the flag to true.
    /// </summary>
    public void ReceiveAction_BossSpawnFinished()
    {
        waitForBoss = false;
    }

    protected override System.Collections.IEnumerator DoTutorial_IE()
    {
        while (!SimpleSingleton<BattlePhaseManager>.GetInstance.IsInBattle)
        {
            yield return null;
        }

        ResetInput();

        // 操作モード紹介
        yield return DisplayDialogs(InputModelDialogs);

        // ボス登場まで待つ
        waitForBoss = true;
        // Polls each frame; with no call to ReceiveAction_BossSpawnFinished the tutorial stays
        // here.
        while (waitForBoss)
        {
            yield return null;
        }

        // 手動操作にする
        var inputType = SimpleSingleton<BattleGameManager>.GetInstance.CurrentInputType;
        // inputType holds the previous mode and is restored once the boss dialogs close.
        SimpleSingleton<BattleGameManager>.GetInstance.CurrentInputType = BattleGameManager.PlayerInputTypes.Manual;

        // Clears input gathered while waiting for the boss, before the boss dialogs open.
        ResetInput();

        // ボス推奨アドバイス
        yield return DisplayDialogs(BossDialogs);

        // 元の操作モードに戻す
        SimpleSingleton<BattleGameManager>.GetInstance.CurrentInputType = inputType;
    }

}
