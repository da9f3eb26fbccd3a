/*
 * Drives the battle screen through the engine loop as a player would: taps on UI buttons and on
 * the screen, then single steps or runs of frames until the game state answers. Each test starts
 * from a freshly booted world with quest 1 started. The tests read the active fighter, its order
 * queue and the UI through static shortcuts that resolve the singletons again on every access.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The battle screen's controls in the first quest's battle, with the deck's three fighters (Akane, Bastian, Chika).
[Collection("World")]
public class BattleControlTests : ServerTest
{
	/// <summary>
	/// Boots with the user's tutorial field at its end step, then starts quest 1; xUnit builds a
	/// new instance per test, so every test gets this setup.
	/// </summary>
	public BattleControlTests()
	{
		BootAndRestart(user => user["tutorial"] = ApiConstants.TUTORIAL_END_STEP);
		BattleFlowHost.StartQuest(1);
	}

	/// <summary>
	/// Re-read on each access, so after a switch Hero names the new active fighter, which the
	/// switch test's comparisons depend on.
	/// </summary>
	static PlayerDeck Deck { get { return PlayerManager.GetInstance.MyDeck; } }
	static EntityController Hero { get { return Deck.ActivePlayer.Entity; } }
	static EntityCommandController Orders { get { return Deck.ActivePlayer.Input.Input.CommandController; } }
	static BattleUIController UI { get { return BattleUIController.GetInstance; } }

	/// <summary>
	/// Steps one frame after the tap, so a test can assert the tap's effect as soon as Tap returns.
	/// </summary>
	static void Tap(Button button)
	{
		EngineLoop.Tap(button.gameObject);
		EngineLoop.Step(GameHost.FrameTime);
	}

	/// <summary>
	/// A screen tap is two stepped frames at one point, a touch that begins and then one that ends;
	/// the tests expect it to queue an Attack.
	/// </summary>
	static void TapScreen()
	{
		foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Ended }) {
			EngineLoop.SetTouches(new Touch { position = new Vector2(100f, 100f), phase = phase });
			EngineLoop.Step(GameHost.FrameTime);
		}
	}

	/// <summary>
	/// With the starting SP the first tap starts no skill. After AddSP(100) the skill runs and SP
	/// ends 30 below MaxSP, so the expected value assumes SP was full before the skill took 30.
	/// </summary>
	[Fact]
	public void ASkillButtonSpendsTheSkillsSPAndIsRefusedWithoutIt()
	{
		Tap(UI.SkillButtons[0]);
		EngineLoop.Step(GameHost.FrameTime);
		Assert.False(Hero.SkillController.IsExecuting);

		Hero.CharacteristicsController.AddSP(100);
		Tap(UI.SkillButtons[0]);
		EngineLoop.Step(GameHost.FrameTime);
		Assert.True(Hero.SkillController.IsExecuting);
		Assert.Equal(Hero.CharacteristicsController.MaxSP - 30, Hero.CharacteristicsController.CurrSP);
	}

	/// <summary>
	/// The first screen tap lands before the skill's override window opens and leaves the Skill
	/// order at the head. Once AllowCommandOverride is true, a second tap puts an Attack at the
	/// head while the skill goes on executing.
	/// </summary>
	[Fact]
	public void ATapCutsASkillOnlyInItsOverrideWindow()
	{
		Hero.CharacteristicsController.AddSP(100);
		Tap(UI.SkillButtons[0]);
		EngineLoop.RunFrames(2, GameHost.FrameTime);
		TapScreen();
		Run(() => Hero.SkillController.AllowCommandOverride, 30);
		Assert.Equal(EntityCommandController.PlayerActions.Skill, Orders.Commands[0].playerAction);

		TapScreen();
		Assert.Equal(EntityCommandController.PlayerActions.Attack, Orders.Commands[0].playerAction);
		Assert.True(Hero.SkillController.IsExecuting);
	}

	/// <summary>
	/// Right after a screen tap the switch is refused and Players[0] stays active. Once the order
	/// queue is empty the switch goes to Players[1]. With Players[2] killed, the next switch is
	/// refused and Players[1] stays.
	/// </summary>
	[Fact]
	public void TheSwitchButtonIsRefusedDuringAnAttackAndTowardAFallenFighter()
	{
		EntityController akane = Hero;
		TapScreen();
		Tap(UI.SwitchButton);
		Assert.Equal(akane, Hero);
		Run(() => !Orders.HasCommand, 300);

		Tap(UI.SwitchButton);
		Assert.Equal(Deck.Players[1].Entity, Hero);
		Deck.Players[2].Entity.DeathController.Kill(false, Vector3.zero);
		Tap(UI.SwitchButton);
		Assert.Equal(Deck.Players[1].Entity, Hero);
	}

	/// <summary>
	/// Without a running skill the chain change leaves Players[0] active. With SP for both, the
	/// chain change tapped during a skill waits until Players[0]'s skill allows an override, then
	/// Players[1] takes over. One frame later it casts, and its SP ends 40 below MaxSP.
	/// </summary>
	[Fact]
	public void AChainChangeWaitsForTheSkillsWindowThenTheNextFighterCastsItsSkill()
	{
		Tap(UI.ChainChangeButton);
		EngineLoop.RunFrames(2, GameHost.FrameTime);
		Assert.Equal(Deck.Players[0], Deck.ActivePlayer);

		Hero.CharacteristicsController.AddSP(100);
		Deck.Players[1].Entity.CharacteristicsController.AddSP(100);
		Tap(UI.SkillButtons[0]);
		Tap(UI.ChainChangeButton);
		Assert.Equal(Deck.Players[0], Deck.ActivePlayer);
		Run(() => Deck.ActivePlayer == Deck.Players[1], 60);
		Assert.True(Deck.Players[0].Entity.SkillController.AllowCommandOverride);
		EngineLoop.Step(GameHost.FrameTime);
		Assert.True(Hero.SkillController.IsExecuting);
		Assert.Equal(Hero.CharacteristicsController.MaxSP - 40, Hero.CharacteristicsController.CurrSP);
	}

	/// <summary>
	/// In manual mode no order appears on its own over three frames. Tapping the mode button
	/// switches to Auto, and one frame later an Attack heads the queue; a second tap returns to
	/// Manual.
	/// </summary>
	[Fact]
	public void TheInputModeSwitchesBetweenManualAndAutomaticFighting()
	{
		EngineLoop.RunFrames(3, GameHost.FrameTime);
		Assert.False(Orders.HasCommand);
		Tap(UI.InputModeContainer.GetComponent<Button>());
		Assert.Equal(BattleGameManager.PlayerInputTypes.Auto, BattleGameManager.GetInstance.CurrentInputType);
		EngineLoop.Step(GameHost.FrameTime);
		Assert.Equal(EntityCommandController.PlayerActions.Attack, Orders.Commands[0].playerAction);

		Tap(UI.InputModeContainer.GetComponent<Button>());
		Assert.Equal(BattleGameManager.PlayerInputTypes.Manual, BattleGameManager.GetInstance.CurrentInputType);
	}

	/// <summary>
	/// After a first tap the Continue button is inactive. ATK is raised by an infinite passive and
	/// recorded, then every deck is killed. Once Lose is reached and the button shows again, the
	/// continue must revive the deck at full HP, keep that ATK, return to Battle and count one
	/// continue.
	/// </summary>
	[Fact]
	public void AContinueBringsTheFallenDeckBackIntoTheBattle()
	{
		Tap(UI.ContinueButton);
		Assert.False(UI.ContinueButton.gameObject.activeSelf);
		Hero.PassiveController.LaunchInfinitePassiveEffect(PassiveEffectData.PassiveEffects.PARAM_ATK_Up, 0f, 50f);
		EntityController raised = Hero;
		int raisedATK = raised.CharacteristicsController.ATK;
		PlayerManager.GetInstance.PlayerDecks.ForEach(deck => deck.Players.ForEach(x => x.Entity.DeathController.Kill(false, Vector3.zero)));
		Run(() => BattlePhaseManager.GetInstance.CurrentState == BattlePhaseManager.States.Lose, 90);
		Run(() => UI.ContinueButton.gameObject.activeSelf, 90);

		Tap(UI.ContinueButton);
		Assert.False(Deck.IsDead);
		Assert.Equal(Hero.CharacteristicsController.MaxHP, Hero.CharacteristicsController.CurrHP);
		Assert.Equal(raisedATK, raised.CharacteristicsController.ATK);
		Assert.Equal(BattlePhaseManager.States.Battle, BattlePhaseManager.GetInstance.CurrentState);
		Assert.Equal(1, BattleStatisticsManager.GetInstance.Statistics.ContinueCount);
	}
}
