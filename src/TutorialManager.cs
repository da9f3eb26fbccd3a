/*
 * Tracks the player's tutorial step, saves progress to the server and starts whatever the current
 * step needs. CurrentStep merges the server value in UserInfos.tutorial with the step kept in
 * PlayerPrefs. SetCurrentStepFinished and SyncTutorial send a step through SendTutorialStep_IE,
 * which records it locally and posts it. OnApiResult commits the step only on success, using
 * savingStep, which the two share. TryLaunchNextTutorial starts an ADV for ADV steps and a quest
 * for battle steps; for any other step it offers the launch to every ATutorialController in the
 * scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : SimpleSingleton<TutorialManager>
{
    public enum TutorialSteps
    {
        /// <summary>
        /// BEGIN is -1, so Download_01 is 0 and each later step counts up by one; steps are stored
        /// as ints and cast back, so inserting or reordering members changes what a saved step
        /// means.
        /// </summary>
        BEGIN = -1,
        Download_01,
        Battle_001,
        ADV_001,
        Intro,
        GACHA,
        ADV_002,
        QuestSelection,
        Battle_002,
        ADV_003,
        SubGameSet,
        SubGameClear,
        DeckEdit,
        Battle_003,
        ADV_004,
        Outro,
        Download_02,
        RefreshLoginBonus,
        END
    }

    /// <summary>
    /// OnReceivedApiResult is subscribed only for the duration of one send.
    /// </summary>
    public APIGenericController APIController;
    /// <summary>
    /// Steps missing from this table make GetADVForStep return null, so IsADV is false for them.
    /// </summary>
    private static readonly Dictionary<TutorialManager.TutorialSteps, int> ADVIdForSteps = new Dictionary<TutorialManager.TutorialSteps, int>
	{
		{
			TutorialManager.TutorialSteps.ADV_001,
			1
		},
		{
			TutorialManager.TutorialSteps.ADV_002,
			2
		},
		{
			TutorialManager.TutorialSteps.ADV_003,
			3
		},
		{
			TutorialManager.TutorialSteps.ADV_004,
			4
		}
	};
    /// <summary>
    /// Battle steps map to the quest IDs loaded in LaunchBattleTutorial_IE.
    /// </summary>
    private static readonly Dictionary<TutorialManager.TutorialSteps, int> QuestIDForSteps = new Dictionary<TutorialManager.TutorialSteps, int>
	{
		{
			TutorialManager.TutorialSteps.Battle_001,
			1
		},
		{
			TutorialManager.TutorialSteps.Battle_002,
			2
		},
		{
			TutorialManager.TutorialSteps.Battle_003,
			3
		}
	};
    /// <summary>
    /// Holds the step being sent so OnApiResult can commit it; stays -1 until the first send.
    /// </summary>
    private int savingStep = -1;
    /// <summary>
    /// Raised from OnApiResult when a successful save leaves the tutorial finished.
    /// </summary>
    public event Action OnFinishTutorial;
    public TutorialManager.TutorialSteps CurrentStep
    {
        get
        {
            // Reports END when the server step has reached TUTORIAL_END_STEP or when no user is
            // logged in.
            if (MonoSingleton<WebModelData>.GetInstance.UserInfos.tutorial >= ApiConstants.TUTORIAL_END_STEP || !MonoSingleton<WebModelData>.GetInstance.UserAccount.IsLoggedIn) {
                return TutorialManager.TutorialSteps.END;
            }

            // The higher of the PlayerPrefs and server values wins, and PlayerPrefs catch up when
            // the server is ahead. For example, prefs 5 and server 8 store and return 8, while
            // prefs 9 and server 8 return 9.
            int tutorialStep = PlayerPrefsHelper.GetTutorialStep();
            if (MonoSingleton<WebModelData>.GetInstance.UserInfos.tutorial > tutorialStep){
                tutorialStep = MonoSingleton<WebModelData>.GetInstance.UserInfos.tutorial;
                PlayerPrefsHelper.SetTutorialStep(tutorialStep);
            }

            return (TutorialManager.TutorialSteps)tutorialStep;
        }
    }
    public bool IsFinished
    {
        get
        {
            return this.CurrentStep == TutorialManager.TutorialSteps.END;
        }
    }

    /// <summary>
    /// Goes back one step but not below Download_01: 3 gives 2, while 0 gives -1, which is raised
    /// back to 0.
    /// </summary>
    private int GetPrevTutorialStep(int currTutorialStep){
        int prevTutorialStep = currTutorialStep - 1;
        if (prevTutorialStep <= (int)TutorialManager.TutorialSteps.BEGIN){
            prevTutorialStep++;
        }
        return prevTutorialStep;
    }
    private int GetNextTutorialStep()
    {
        return this.GetNextTutorialStep((int)this.CurrentStep);
    }
    private int GetNextTutorialStep(int currTutorialStep)
    {
        int nextTutorialStep = currTutorialStep + 1;
        // The next step is capped at END. For example, RefreshLoginBonus gives END.
        if (nextTutorialStep >= (int)TutorialManager.TutorialSteps.END)
        {
            nextTutorialStep = (int)TutorialManager.TutorialSteps.END;
        }
        return nextTutorialStep;
    }
    /// <summary>
    /// Resends when either local value is ahead of the server, using the larger one. For example,
    /// prefs 9, local 10 and server 9 save 10. Otherwise it returns null.
    /// </summary>
    public Coroutine SyncTutorial()
    {
        if (!this.IsFinished){
            int tutorialStep = PlayerPrefsHelper.GetTutorialStep();
            int localTutorialStep = PlayerPrefsHelper.GetLocalTutorialStep();
            if (tutorialStep > MonoSingleton<WebModelData>.GetInstance.UserInfos.tutorial || localTutorialStep > MonoSingleton<WebModelData>.GetInstance.UserInfos.tutorial){
                return this.SaveTutorialStep(Mathf.Max(tutorialStep, localTutorialStep));
            }
        }
        return null;
    }
    /// <summary>
    /// Reaching END (for example from RefreshLoginBonus) sends TUTORIAL_END_STEP instead of END's
    /// own enum value.
    /// </summary>
    public Coroutine SetCurrentStepFinished()
    {
        int nextTutorialStep = this.GetNextTutorialStep();
        if (nextTutorialStep != (int)TutorialManager.TutorialSteps.END)
        {
            return this.SaveTutorialStep(nextTutorialStep);
        }
        return this.SaveTutorialStep(ApiConstants.TUTORIAL_END_STEP);
    }
    private Coroutine SaveTutorialStep(int tutorialStep)
    {
        return base.StartCoroutine(this.SendTutorialStep_IE(tutorialStep));
    }
    public bool IsADV()
    {
        // True only when the step has an ADV id and master data returns an ADV for it.
        if (GetADVForStep(CurrentStep) != null) {
            return true;
        }
        return false;
    }
    public bool IsBattle()
    {
        if (CurrentStep == TutorialManager.TutorialSteps.Battle_001 || CurrentStep == TutorialManager.TutorialSteps.Battle_002 || CurrentStep == TutorialManager.TutorialSteps.Battle_003) {
            return true;
        }
        return false;
    }
    private Models.MasterData_Adv GetADVForStep(TutorialManager.TutorialSteps step) {
        int id = 0;
        if (TutorialManager.ADVIdForSteps.TryGetValue(step, out id)) {
            return MonoSingleton<WebModelData>.GetInstance.MasterData.Advs.GetADVForID(id);
        }
        return null;
    }
    /// <summary>
    /// ADV is checked before battle. For other steps, TryStartProcess is called on every
    /// ATutorialController found. A Coroutine is returned only for ADV or battle; otherwise,
    /// including after the tutorial is finished, it returns null.
    /// </summary>
    public Coroutine TryLaunchNextTutorial()
    {
        if (!this.IsFinished)
        {
            bool isADV = this.IsADV();
            bool isBattle = this.IsBattle();
            if (isADV) {
                Models.MasterData_Adv adv = this.GetADVForStep(CurrentStep);
                return SimpleSingleton<ADVCheckController>.GetInstance.StartADV(adv);
            }
            else if (isBattle) {
                return StartCoroutine(LaunchBattleTutorial_IE());
            }
            else {
                ATutorialController[] controllers = UnityEngine.Object.FindObjectsOfType<ATutorialController>();
                foreach (ATutorialController current in controllers){
                    current.TryStartProcess();
                }
            }
            
        }
        return null;
    }

    private IEnumerator LaunchBattleTutorial_IE() {
        // The quest model is cleared even when the step has no quest ID, in which case nothing
        // else follows.
        MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel.Clear();
        int questID = 0;
        if (TutorialManager.QuestIDForSteps.TryGetValue(CurrentStep, out questID)) {
            MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel.SelectedQuest = MonoSingleton<WebModelData>.GetInstance.MasterData.Quests.GetQuestForID(questID);
            // The battle scene is entered only if the quest launch reports success.
            yield return SimpleSingleton<BattleQuestStarter>.GetInstance.LaunchBattleQuest(false);
            if (SimpleSingleton<BattleQuestStarter>.GetInstance.IsSuccess) {
                SimpleSingleton<BattleQuestStarter>.GetInstance.GoToBattleScene();
            }
        }
    }
    
    public IEnumerator SendTutorialStep_IE(int tutorialStep)
    {
        // The loading icon and result handler are set up before the request and removed after it
        // returns.
        DialogManager.OpenDialog_LoadingIcon();
        this.APIController.OnReceivedApiResult += new Action<ApiConstants.RequestErrors, Hashtable>(this.OnApiResult);

        // The end-of-tutorial event is sent before the request, whatever its outcome.
        if (tutorialStep == ApiConstants.TUTORIAL_END_STEP){
            SimpleSingleton<AdjustStarter>.GetInstance.SendEndTutorialEvent();
        }

        this.savingStep = tutorialStep;
        // The local step is written before the request, so SyncTutorial can resend it later if the
        // server never recorded it.
        PlayerPrefsHelper.SetLocalTutorialStep(this.savingStep);

        Hashtable data = new Hashtable();
        data.Add("step", tutorialStep);
        yield return this.APIController.LaunchRequest("user/tutorial_set", data);

        this.APIController.OnReceivedApiResult -= new Action<ApiConstants.RequestErrors, Hashtable>(this.OnApiResult);
        DialogManager.CloseDialog_LoadingIcon();
    }

    private void OnApiResult(ApiConstants.RequestErrors error, Hashtable table)
    {
        // On any error, only the local step written in SendTutorialStep_IE remains changed.
        if (error == ApiConstants.RequestErrors.None)
        {
            PlayerPrefsHelper.SetTutorialStep(this.savingStep);
            MonoSingleton<WebModelData>.GetInstance.UserInfos.tutorial = this.savingStep;
            // IsFinished re-reads CurrentStep, which now sees the updated UserInfos.tutorial.
            if (this.IsFinished)
            {
                if (this.OnFinishTutorial != null)
                {
                    this.OnFinishTutorial();
                }
                // The home icon is refreshed only when a UIHomeAnimator exists in the scene.
                UIHomeAnimator homeAnimator = UnityEngine.Object.FindObjectOfType<UIHomeAnimator>();
                if (homeAnimator != null)
                {
                    homeAnimator._home_icon.RefreshIcon();
                }
            }
        }
    }
}
