/*
 * Checks the menu tutorial one step at a time against the in-process server. Each test has the
 * server place a new player at a step and restarts into the main scene, so StartAt must come
 * before MenuTutorialHost.Play, which runs frames until a condition holds. Results are checked on
 * both sides: ServerUser holds the server's JSON copy of the player, and User holds the client's
 * model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Models;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Steps = TutorialManager.TutorialSteps;

[Collection("World")]
public class MenuTutorialTests : ServerTest
{
	static UserInfos User { get { return WebModelData.GetInstance.UserInfos; } }
	static TutorialUIController TutorialUI { get { return TutorialUIController.GetInstance; } }
	/// <summary>
	/// The step the server has saved, cast to int so it compares with cast Steps values.
	/// </summary>
	int ServerStep { get { return (int)ServerUser["tutorial"]; } }

	// The server puts a new player at the step; on the restart the main scene launches the step's tutorial.
	void StartAt(Steps step, Action<JObject> setUp = null)
	{
		// The set-up edits the server's JSON user before the restart, so the client loads the
		// edited player.
		BootAndRestart(user => {
			user["tutorial"] = (int)step;
			if (setUp != null)
				setUp(user);
		});
		MenuTutorialHost.LoadMainScene();
	}

	static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	// The hint of the key is shown: the next tutorial has begun.
	static bool Shows(string key)
	{
		// The null check covers frames before the tutorial UI exists; comparing with
		// Localization.Get keeps the check valid in any language.
		return TutorialUI != null && TutorialUI.Frame.gameObject.activeSelf && TutorialUI.ContentText.text == Localization.Get(key);
	}

	[Fact]
	public void IntroAsksAgainAfterNoAndSavesTheStepAfterYes()
	{
		StartAt(Steps.Intro);
		var texts = new List<string>();
		int questions = 0;
		bool asking = false;
		MenuTutorialHost.Play(() => {
			// A question counts only on the frame the YES button turns on, so one question shown
			// over many frames counts once.
			if (TutorialUI.YESButton.gameObject.activeSelf && !asking)
				questions++;
			asking = TutorialUI.YESButton.gameObject.activeSelf;
			// A hint text is recorded only when it differs from the last one recorded, so texts
			// keeps each shown hint once, in order.
			if (TutorialUI.Frame.gameObject.activeSelf && (texts.Count == 0 || texts[texts.Count - 1] != TutorialUI.ContentText.text))
				texts.Add(TutorialUI.ContentText.text);
			return TutorialManager.GetInstance.CurrentStep == Steps.GACHA;
		}, noAnswers: 1);
		// One "No" answer makes the intro ask again, so two questions appear in all.
		Assert.Equal(2, questions);
		string[] keys = { "001", "002", "002_01", "002_02", "003", "004", "005" };
		// Only the first seven recorded texts are compared; later hints are ignored.
		Assert.Equal(Array.ConvertAll(keys, x => Localization.Get("tutorial_intro_" + x)), texts.GetRange(0, keys.Length));
		Assert.Equal((int)Steps.GACHA, ServerStep);
	}

	[Fact]
	public void GachaDrawsTheTutorialCardIntoTheSecondDeckSlot()
	{
		StartAt(Steps.GACHA);
		MenuTutorialHost.Play(() => WebModelData.GetInstance.CurrentADV != null, other: MenuTutorialHost.GachaResultTap);
		UserCard card = User.card[User.card.Count - 1];
		// The drawn card is the last in the user's list, and the config lookup falls back to -1
		// when the key is absent.
		Assert.Equal(WebModelData.GetInstance.MasterData.Configs.GetInt(MasterData_Configs.ConfigKeys.TutorialCardID, -1), card.Card.card_id);
		Assert.Equal(card.id, User.CurrentDeck.DeckCharacters[1].user_card_id);
		Assert.Equal((int)Steps.ADV_002, ServerStep);
		Assert.Equal(95, User.GetItemCount(MasterData_Item.Items.FreePurchaseItem));
		// Index 1 is the second slot; the server's copy is polled until it matches.
		Run(() => (int)ServerUser["deck"][0]["DeckCharacters"][1]["user_card_id"] == card.id);
	}

	[Fact]
	public void QuestPicksTheFirstQuestAndASupportAndStartsIt()
	{
		StartAt(Steps.QuestSelection);
		// The battle scene only builds an empty GameObject here, so loading it can complete.
		EngineLoop.RegisterScene(BattleQuestStarter.BattleSceneName, () => new GameObject("Battle"));
		MenuTutorialHost.Play(() => ServerStep == (int)Steps.Battle_002 && SceneManager.GetActiveScene().name == BattleQuestStarter.BattleSceneName);
		CurrentQuestModel quest = WebModelData.GetInstance.CurrentQuestModel;
		Assert.Equal(1, quest.SelectedQuest.quest_id);
		Assert.Equal((string)server.GetUser("guest")["view_id"], quest.SelectedSupports[0].view_id);
		Assert.False(string.IsNullOrEmpty(quest.Data.QuestUUID));
	}

	[Fact]
	public void DeckEditPutsAFreeGadgetIntoEachSubCardSlot()
	{
		// A character of level 3 carries two sub cards; the first slot starts empty.
		StartAt(Steps.DeckEdit, user => {
			user["character"][0]["level"] = 3;
			((JArray)user["deck"][0]["DeckCharacters"][0]["user_gadget_ids"]).Clear();
		});
		MenuTutorialHost.Play(() => ServerStep == (int)Steps.Battle_003);
		Assert.Equal(new[] { 1, 2 }, User.deck[0].DeckCharacters[0].user_gadget_ids.OrderBy(x => x));
		Run(() => ((JArray)ServerUser["deck"][0]["DeckCharacters"][0]["user_gadget_ids"]).Count == 2);
	}

	[Fact]
	public void SubGameSetStartsALessonForTheFirstCharacter()
	{
		StartAt(Steps.SubGameSet);
		MenuTutorialHost.Play(() => ServerStep == (int)Steps.SubGameClear && Shows("tutorial_subgameclear_001"));
		JToken lesson = ServerUser["lesson"][0];
		Assert.Equal(1, (int)lesson["status"]);
		Assert.Equal(User.character[0].id, (int)lesson["user_character_id"]);
		Assert.True(User.lesson[0].IsDuringLesson());
	}

	// The free lesson teaches the first character, running (status 1) or ended (status 2).
	void PlaySubGameClear(int status)
	{
		// The end time is an hour after the server's now, so a status 1 lesson is still running by
		// the clock.
		StartAt(Steps.SubGameClear, user => user["lesson"][0] = new JObject { ["id"] = 1, ["user_ticket_id"] = 0, ["lesson_time_id"] = 1,
			["status"] = status, ["end_time"] = server.Now + 3600, ["user_character_id"] = 1 });
		MenuTutorialHost.Play(() => ServerStep == (int)Steps.DeckEdit && Shows("tutorial_deckedit_001"));
		Assert.True(User.lesson[0].IsEmptyLesson());
		Assert.Equal(2, User.character[0].level);
	}

	[Fact]
	public void SubGameClearSkipsTheRunningLessonAndCollectsItsResult()
	{
		PlaySubGameClear(1);
		Assert.Contains("lesson/skip", server.Requests);
	}

	[Fact]
	public void SubGameClearOfAFinishedLessonGoesStraightToItsResult()
	{
		PlaySubGameClear(2);
		Assert.DoesNotContain("lesson/skip", server.Requests);
		Assert.Null(UIMenuManager.GetInstance.GetLoadedUIMenu(UIMenuDefinitions.Menu.SubGame_ItemSelection));
	}

	[Fact]
	public void OutroChangesTheNameThenSavesTheStep()
	{
		StartAt(Steps.Outro);
		// The extra callback fills the name window's input and returns its OK button, or null
		// while the window is closed.
		MenuTutorialHost.Play(() => ServerStep == (int)Steps.Download_02, other: () => {
			var window = Find<MainUI_UserNameChangeController>();
			if (window == null)
				return null;
			window.NameInput.text = "Hero";
			return window.OKButton.gameObject;
		});
		Assert.Equal("Hero", (string)ServerUser["nickname"]);
		Assert.Equal("Hero", User.nickname);
		Run(() => !DialogManager.GetInstance.LoadingIconController.IsOpen);
	}

	[Fact]
	public void RefreshLoginBonusEndsTheTutorialAndShowsTheBonus()
	{
		StartAt(Steps.RefreshLoginBonus);
		Run(() => DialogManager.GetInstance.LoginBonusController.IsOpen, 30000);
		Assert.Equal(ApiConstants.TUTORIAL_END_STEP, ServerStep);
		Assert.True(TutorialManager.GetInstance.IsFinished);
		Assert.True(Find<MainUI_HomeInfomationIcon>().Badge.activeSelf);
	}
}
