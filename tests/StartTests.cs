/*
 * Boots the game against the local game server and drives it frame by frame, tapping UI objects
 * and polling conditions through Run. The tests check the agreement dialog on a first boot, how a
 * tutorial step stored on the server is kept or finished on the next boot, the maintenance scene,
 * recovery from a lost session, and that a chosen quality level comes back after an engine reset.
 * The "World" collection turns off parallel runs, so these tests never overlap on the shared
 * engine and server.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Steps = TutorialManager.TutorialSteps;

[Collection("World")]
public class StartTests : ServerTest
{
	/// <summary>
	/// A matching scene name is not enough: WorldManager must also report ready, so a scene that is
	/// still loading does not count as reached.
	/// </summary>
	static bool InScene(string name)
	{
		return SceneManager.GetActiveScene().name == name && WorldManager.GetInstance.IsReady;
	}

	[Fact]
	public void TheFirstBootAsksForTheAgreementBeforeLoggingInAndTheNextDoesNot()
	{
		GameHost.Boot();
		DialogAgreementController agreement = null;
		// The lambda assigns the controller it finds, so after Run returns the test holds the
		// dialog that appeared.
		Run(() => (agreement = Object.FindObjectOfType<DialogAgreementController>()) != null);
		Assert.Equal(Localization.Get("Dialog_Agreement_ContractButton"), agreement.LinkText.text);
		EngineLoop.Tap(agreement.LinkText.transform.parent.gameObject);
		EngineLoop.Tap(agreement.NOButton.gameObject);
		// Thirty frames give a refusal time to close the dialog; it must still be open afterwards.
		EngineLoop.RunFrames(30, GameHost.FrameTime);
		Assert.True(agreement.IsOpen);
		Assert.Contains(Debug.Logs, l => l.Contains(GameConfig.URLs.URL_TERMS_OF_SERVICE));
		// No login request may be sent until the agreement is accepted.
		Assert.DoesNotContain("user/login", server.Requests);
		EngineLoop.Tap(agreement.YESButton.gameObject);
		Run(() => InScene(MenuTutorialHost.MainSceneName));

		// The second boot reuses the same data folder, so the acceptance saved by the first boot
		// is read back.
		EngineLoop.Reset();
		GameHost.Boot();
		bool asked = false;
		Run(() => {
			// The flag is OR-ed on every frame, so a dialog that opens and closes again before the
			// main scene still counts.
			asked |= Object.FindObjectOfType<DialogAgreementController>() != null;
			return InScene(MenuTutorialHost.MainSceneName);
		});
		Assert.False(asked);
	}

	[Fact]
	public void TheAssetBundleSceneFinishesADownloadStepOnly()
	{
		// A new player starts at the first download step; the asset bundle scene leaves a later step as it is.
		BootAndRestart(user => {
			// The first boot has already moved the new player to Battle_001 on the server; the
			// step is then set to Intro, a later step, before the restart.
			Assert.Equal((int)Steps.Battle_001, (int)user["tutorial"]);
			user["tutorial"] = (int)Steps.Intro;
		});
		Assert.Equal((int)Steps.Intro, (int)ServerUser["tutorial"]);
	}

	[Fact]
	public void TheStoryOfAnADVStepWaitsForATapThenFinishesTheStepInTheMainScene()
	{
		BootAndRestart(user => user["tutorial"] = (int)Steps.ADV_001);
		ADVSceneController story = null;
		Run(() => (story = Object.FindObjectOfType<ADVSceneController>()) != null && WorldManager.GetInstance.IsReady);
		EngineLoop.RunFrames(30, GameHost.FrameTime);
		Assert.Equal("Prologue", story.StoryText.text);
		// The step is not finished while the story is still waiting for a tap.
		Assert.Equal((int)Steps.ADV_001, (int)ServerUser["tutorial"]);

		EngineLoop.Tap(story.NextButton.gameObject);
		// The scene change after the tap gets a budget of 30000 frames instead of the default
		// 3000.
		Run(() => InScene(MenuTutorialHost.MainSceneName), 30000);
		Assert.Equal((int)Steps.Intro, (int)ServerUser["tutorial"]);
	}

	[Fact]
	public void ABootWhileTheServerIsInMaintenanceEndsOnTheMaintenanceScene()
	{
		server.MaintenanceMessage = "Back soon";
		GameHost.Boot();
		DataHost.Play(() => InScene(GameHost.MaintenanceSceneName), "reach the maintenance scene");
		Text message = Object.FindObjectOfType<MaintenanceSceneController>().MessageText;
		Run(() => message.text == "Back soon");
	}

	[Fact]
	public void AnInvalidSessionResetsThroughTheStartSceneWhichLogsInAndSendsTheUntakenStepAgain()
	{
		BootAndRestart(user => user["tutorial"] = (int)Steps.RefreshLoginBonus);
		// The server no longer knows the session, so the next request made with it is refused as
		// invalid.
		server.ForgetSessions();
		Run(() => DialogManager.GetInstance.OKController.IsOpen, 30000);
		Assert.Equal(Localization.Get("ERROR_INVALID_SESSION"), DialogManager.GetInstance.OKController.ContentText.text);
		Assert.Equal((int)Steps.RefreshLoginBonus, PlayerPrefsHelper.GetTutorialStep());

		DataHost.Play(() => InScene(MenuTutorialHost.MainSceneName) && (int)ServerUser["tutorial"] == ApiConstants.TUTORIAL_END_STEP, "log in again");
		// Three logins: the first boot, the restart in BootAndRestart, and the new login after the
		// reset.
		Assert.Equal(3, server.Requests.FindAll(x => x == "user/login").Count);
	}

	[Fact]
	public void AQualityLevelChosenInTheOptionsIsInForceAfterARestartAndCrashReportsStartAtBoot()
	{
		SmartBeat.SmartBeat.Reset();
		GameHost.Boot();
		Assert.True(SmartBeat.SmartBeat.IsInitialized);
		DataHost.Boot();
		MenuTutorialHost.LoadMainScene();
		EngineLoop.Tap(GameObject.Find("OptionButton"));
		EngineLoop.Step(GameHost.FrameTime);
		EngineLoop.Tap(GameObject.Find("button_minus"));
		EngineLoop.Step(GameHost.FrameTime);
		int chosen = QualitySettings.GetQualityLevel();

		EngineLoop.Reset();
		// The reset alone changes the level, so the next assertion shows that the boot restored
		// the saved choice.
		Assert.NotEqual(chosen, QualitySettings.GetQualityLevel());
		GameHost.Boot();
		Assert.Equal(chosen, QualitySettings.GetQualityLevel());
	}
}
