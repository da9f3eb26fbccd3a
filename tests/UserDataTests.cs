using System;
using System.Collections;
using System.Collections.Generic;
using Models;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("World")]
public class UserDataTests : ServerTest
{
	static WebModelData Data { get { return WebModelData.GetInstance; } }

	/// <summary>
	/// The routine runs on the ApiManager, whose object outlives scene changes; GameHost.Then sets
	/// the flag when it ends, and Run steps up to 30000 frames waiting for it.
	/// </summary>
	static void Wait(IEnumerator routine)
	{
		bool done = false;
		ApiManager.GetInstance.StartCoroutine(GameHost.Then(routine, () => done = true));
		Run(() => done, 30000);
	}

	static void Wait(Coroutine coroutine)
	{
		Wait(Await(coroutine));
	}

	/// <summary>
	/// Wraps an already started Coroutine in an IEnumerator by yielding it once, so it can go
	/// through the same Wait.
	/// </summary>
	static IEnumerator Await(Coroutine coroutine)
	{
		yield return coroutine;
	}


	// Boots, loads the master tables of the server's version and logs in as a new player.
	void Login()
	{
		GameHost.Boot();
		// The master version must be set before UpdateTables, so that the loaded tables are the
		// ones the server's data refers to.
		Data.CurrentVersionInfo.master_version = server.MasterVersion;
		Wait(Data.MasterData.UpdateTables());
		Wait(ApiManager.GetInstance.Login());
		Assert.True(Data.UserAccount.IsLoggedIn);
	}

	// A request launcher beside the ApiManager and its error manager, which outlive scene changes.
	static APIGenericController BootObjectsWithErrorManager()
	{
		return ApiManager.GetInstance.gameObject.AddComponent<APIGenericController>();
	}

	[Fact]
	public void LoginLoadsTheNewPlayersDataIntoTheUserModels()
	{
		Login();
		UserInfos user = Data.UserInfos;
		Assert.Equal((string)server.GetUser(Data.UserAccount.uuid)["view_id"], user.view_id);
		Assert.Equal(0, user.tutorial);
		Assert.Equal(3, user.CurrentDeck.DeckCharacters.Count);
		UserDeck_Character first = user.CurrentDeck.DeckCharacters[0];
		Assert.Equal("Akane", first.MainCard.Card.card_name);
		// Same instance, not an equal copy: the deck's main card points at the user character
		// object that the lookup returns.
		Assert.Same(user.GetUserCharacterForCharacterID(1), first.MainCard.UserCharacter);
		Assert.Equal("Bronze Charm", first.Gadgets[0].Gadget.gadget_name);
		Assert.Equal(200, user.GetTotalPurchaseItemCount());
		Assert.Equal(100, user.GetGadgetInventorySize());
	}

	[Fact]
	public void TicketsAndLessonsFindEachOtherAndTheirMasterRows()
	{
		Login();
		UserTicket ticket = Data.UserInfos.ticket[0];
		Assert.True(ticket.AbleToUseTicket());
		Assert.Equal("Swordplay Ticket", ticket.MasterTicket.ticket_name);
		UserLesson ticketLesson = ticket.UserLesson;
		// The ticket leads to its lesson, which is empty and not free; the first lesson in the
		// list is the free one.
		Assert.True(ticketLesson.IsEmptyLesson());
		Assert.Equal("Swordplay", ticketLesson.MasterLesson.lesson_name);
		Assert.False(ticketLesson.IsFreeLesson);

		UserLesson freeLesson = Data.UserInfos.lesson[0];
		Assert.True(freeLesson.IsEmptyLesson());
		Assert.True(freeLesson.IsFreeLesson);
	}

	[Fact]
	public void RewardsAndAchievementsAreNamedFromTheMasterData()
	{
		Login();
		Assert.Equal("★1 Akane 【Novice】", RewardInfo.GetRewardName(new RewardInfo { object_type = (int)ApiConstants.ObjectTypes.Card, object_id = 1 }));
		Assert.Equal("Paid Crystal", RewardInfo.GetRewardName(new RewardInfo { object_type = (int)ApiConstants.ObjectTypes.Item, object_id = 2 }));
		Assert.Equal("Silver Ring", RewardInfo.GetRewardName(new RewardInfo { object_type = (int)ApiConstants.ObjectTypes.Gadget, object_id = 2 }));
		// An object with no master row, stone 99, gets an empty name and does not throw.
		Assert.Equal(string.Empty, RewardInfo.GetRewardName(new RewardInfo { object_type = (int)ApiConstants.ObjectTypes.Stone, object_id = 99 }));

		var title = new AchievementModel();
		// Reset takes an id and a type, so the same model reads row 2 of achievements and then row
		// 1 of conjunctions.
		title.Reset(2, AchievementModel.AchievementType.Achievement);
		Assert.Equal("Swift", title.achievement);
		title.Reset(1, AchievementModel.AchievementType.Conjunction);
		Assert.Equal("Knight of", title.achievement);
	}

	[Fact]
	public void CardStatsGrowWithLevelAndTakeCharacterAndGadgetBonuses()
	{
		Login();
		// Akane: hp 100 at level 1 to 1000 at level 50; character level 3 adds 2%; Bronze Charm at
		// its max level 30 adds 100 hp and unseals Shield Bash.
		var character = new PlayerInfoModel.PlayerInfoCharacter();
		character.LoadData(HTTP.JsonSerializer.Decode<Hashtable>(
			"{\"card_id\":1,\"level\":25,\"character_level\":3,\"luck\":1,\"gadget\":[{\"gadget_id\":1,\"level\":30}]}"));
		var model = new PlayerCharacterModel(character);
		// Level 25 on a straight line from 100 at level 1 to 1000 at level 50 gives 100 + 24 × 900
		// / 49 ≈ 540.8, kept as 540; 2% of 540 is 10.8, kept as 10; with the gadget's 100 the
		// total is 650.
		Assert.Equal(540, model.Natural_HP);
		Assert.Equal(10, model.CharacterBonusHP);
		Assert.Equal(650, model.hp);
		Assert.Equal(new[] { "Flame Slash", "Shield Bash" }, model.ActiveSkills.ConvertAll(x => x.name));

		UserCard card = Data.UserInfos.card[0];
		Assert.Equal(100, card.hp);
		// card.hp reads the character level each time it is asked, so raising that level to 3
		// takes the card's hp from 100 to 102 without a reload.
		Data.UserInfos.GetUserCharacterForCharacterID(1).level = 3;
		Assert.Equal(102, card.hp);
	}

	[Fact]
	public void PlayerProfilesComeFromTheDeckOrTheFriendEntry()
	{
		Login();
		new GameObject("Tutorial").AddComponent<TutorialManager>();
		PlayerInfoModel mine = PlayerInfoModel.GenerateMyModel();
		Assert.True(mine.IsMine());
		Assert.Equal(1, mine.deck_id);
		Assert.Equal(new[] { 1, 2, 3 }, mine.characters.ConvertAll(x => x.card_id));
		Assert.Equal(1, mine.characters[0].gadget.Count);
		// With no deck selected, index -1, the generated model has no characters.
		Data.UserInfos.CurrentDeckIndex = -1;
		Assert.Empty(PlayerInfoModel.GenerateMyModel().characters);

		var friend = new UserFriendModel();
		friend.LoadData(HTTP.JsonSerializer.Decode<Hashtable>(
			"{\"user\":{\"view_id\":\"7\",\"nickname\":\"Ann\",\"level\":9,\"achieve\":[1,2]},\"main\":{\"card_id\":3,\"level\":10,\"luck\":2},\"sub\":[],\"character_level\":2}"));
		PlayerInfoModel other = PlayerInfoModel.GenerateFromFriendModel(friend);
		Assert.False(other.IsMine());
		Assert.Equal(new List<int> { 1, 2 }, other.title);
		Assert.Equal(3, other.GetRarity());
	}

	[Fact]
	public void TutorialStepsAreSentToTheServerAndTheLastOneBringsTheLoginBonus()
	{
		Login();
		var holder = new GameObject("Tutorial");
		// Unity calls Awake on the added components only once the object is active, so the API
		// controller is already wired in when they wake.
		holder.SetActive(false);
		var api = holder.AddComponent<APIGenericController>();
		var tutorial = holder.AddComponent<TutorialManager>();
		tutorial.APIController = api;
		holder.AddComponent<SubTutorial_RefreshLoginBonus>().APIController = api;
		holder.AddComponent<AdjustStarter>();
		holder.SetActive(true);
		Assert.Equal(TutorialManager.TutorialSteps.Download_01, tutorial.CurrentStep);

		Wait(tutorial.SetCurrentStepFinished());
		Assert.Equal(TutorialManager.TutorialSteps.Battle_001, tutorial.CurrentStep);
		// Finishing Download_01 moves the step to Battle_001 and the server stores 1.
		Assert.Equal(1, (int)server.GetUser(Data.UserAccount.uuid)["tutorial"]);

		// A step saved on the device but never confirmed is sent again.
		PlayerPrefsHelper.SetLocalTutorialStep((int)TutorialManager.TutorialSteps.RefreshLoginBonus);
		// The local step is ahead of the server, so syncing adopts it as the current step.
		Wait(tutorial.SyncTutorial());
		Assert.Equal(TutorialManager.TutorialSteps.RefreshLoginBonus, tutorial.CurrentStep);

		tutorial.TryLaunchNextTutorial();
		Run(() => DialogManager.GetInstance.LoginBonusController.IsOpen);
		Assert.True(tutorial.IsFinished);
		Assert.Equal(ApiConstants.TUTORIAL_END_STEP, (int)server.GetUser(Data.UserAccount.uuid)["tutorial"]);
		Assert.Contains(Debug.Logs, l => l.Contains("Adjust: event tutorial_end"));
		// Finishing the last step opens the login bonus, writes the end step to the server, logs
		// the tracking event and leaves one present.
		Assert.Equal(1, Data.UserInfos.present.total);
	}

	[Fact]
	public void TheFirstBattleStepStartsItsQuestOnTheServerThenLoadsTheBattle()
	{
		Login();
		// The battle scene is registered with an empty setup, so loading it only switches the
		// active scene.
		EngineLoop.RegisterScene(BattleQuestStarter.BattleSceneName, () => { });
		var holder = new GameObject("Tutorial");
		holder.SetActive(false);
		var tutorial = holder.AddComponent<TutorialManager>();
		tutorial.APIController = holder.AddComponent<APIGenericController>();
		holder.AddComponent<BattleQuestStarter>();
		holder.SetActive(true);
		Wait(tutorial.SetCurrentStepFinished());
		Assert.Equal(TutorialManager.TutorialSteps.Battle_001, tutorial.CurrentStep);

		tutorial.TryLaunchNextTutorial();
		Run(() => SceneManager.GetActiveScene().name == BattleQuestStarter.BattleSceneName);
		CurrentQuestModel quest = Data.CurrentQuestModel;
		Assert.Equal(1, quest.SelectedQuest.quest_id);
		Assert.Equal((string)server.GetUser(Data.UserAccount.uuid)["quest_uuid"], quest.Data.QuestUUID);
		// The first battle is fought with the tutorial's own card rather than the deck.
		PlayerInfoModel owner = quest.CurrentDeck.PlayerOwner;
		Assert.Equal(Data.UserInfos.view_id, owner.view_id);
		Assert.Equal(50, owner.characters[0].level);
		// The owner has a single level 50 character and not the three-card deck.
		Assert.Single(owner.characters);
	}

	[Fact]
	public void ApiErrorsOpenTheirDialogOrScene()
	{
		GameHost.Boot();
		APIGenericController api = BootObjectsWithErrorManager();
		EngineLoop.RegisterScene("LoadingScene", () => { });

		// Without a session the server refuses: the reset window restarts the game on OK.
		RegisterHomeScene();
		// The home scene's loader holds a loading lock for one second (HoldSeconds defaults to 1)
		// before the scene is ready.
		WorldManager.LoadLevel(HomeSceneName);
		Run(() => SceneManager.GetActiveScene().name == HomeSceneName);
		// No login came first, so the server refuses the request for want of a session.
		Wait(api.LaunchRequest("user/data", null));
		DialogOKController dialog = DialogManager.GetInstance.OKController;
		Assert.True(dialog.IsOpen);
		Assert.Equal(Localization.Get("ERROR_INVALID_SESSION"), dialog.ContentText.text);
		dialog.Button.onClick.Invoke();
		Run(() => SceneManager.GetActiveScene().name == ResetSceneController.FirstSceneName);

		// Maintenance goes to its scene through the loading scene.
		server.MaintenanceMessage = "Back soon";
		Wait(api.LaunchRequest("user/data", null));
		// A maintenance answer switches first to the loading scene and leaves MaintenanceScene as
		// the next scene.
		Run(() => SceneManager.GetActiveScene().name == "LoadingScene");
		Assert.Equal("MaintenanceScene", WorldManager.NextScene);
		Assert.Equal("Back soon", Data.CurrentMaintenanceInfo.message);
	}

	[Fact]
	public void AnUnknownErrorCodeOpensTheResetWindow()
	{
		GameHost.Boot();
		APIGenericController api = BootObjectsWithErrorManager();
		// Logging in first means the refusal comes from the unknown path and not from a missing
		// session.
		Wait(ApiManager.GetInstance.Login());
		Wait(api.LaunchRequest("no/such/api", null));
		Assert.Equal("An unknown error occurred. The game will restart.", DialogManager.GetInstance.OKController.ContentText.text);
		DialogManager.GetInstance.OKController.Button.onClick.Invoke();
		Assert.Equal(ResetSceneController.FirstSceneName, WorldManager.NextScene);
	}

	[Fact]
	public void AnExpiredTicketIsNotUsable()
	{
		Login();
		UserTicket ticket = Data.UserInfos.ticket[0];
		Assert.True(ticket.AbleToUseTicket());
		// 8 × 86400 = 691200 seconds, eight days; the refresh makes the ticket taken before it be
		// judged against the later server time.
		server.ClockOffset = 8 * 86400;
		Wait(new GameObject("Api").AddComponent<APIGenericController>().LaunchRequest("user/data", null));
		Assert.False(ticket.AbleToUseTicket());
		Assert.True(ticket.IsExpiration());
	}

	[Fact]
	public void ALongPropertyKeepsItsLong()
	{
		var lesson = new UserLesson();
		// 1500000000000 is beyond the int range of 2147483647, so end_time must be read as a long;
		// status 2 counts as finished.
		lesson.LoadData(HTTP.JsonSerializer.Decode<Hashtable>("{\"end_time\":1500000000000,\"status\":2}"));
		Assert.Equal(1500000000000L, lesson.end_time);
		Assert.True(lesson.IsFinishLesson());
	}
}
