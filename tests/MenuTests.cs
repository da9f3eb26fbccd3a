/*
 * Tests the menus in two ways. Full flows log in through the server, open the main scene with
 * OpenMainScene and tap through real screens with TapThen, Choose and OpenPicker, checking both
 * client and server user data. Component tests log in with Login, build a single menu part by hand
 * with Part and SetField and drive its methods directly. The tests share the logged-in user's
 * data, the entry containers' static sort and filter state, and the DialogManager's dialogs, so a
 * test that changes them works on the same objects later calls read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Models;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("World")]
public class MenuTests : ServerTest
{
	/// <summary>
	/// The logged-in player's data, which tests both read and change in place.
	/// </summary>
	static UserInfos User { get { return WebModelData.GetInstance.UserInfos; } }

	// Boots, loads the master tables and logs in as the server's new player.
	void Login()
	{
		GameHost.Boot();
		// Uses the server's master version so UpdateTables fetches the tables it serves.
		WebModelData.GetInstance.CurrentVersionInfo.master_version = server.MasterVersion;
		bool done = false;
		// The coroutine runs on ApiManager, and the done flag ends the wait once login has
		// finished.
		ApiManager.GetInstance.StartCoroutine(LoadAndLogin(() => done = true));
		Run(() => done, 30000);
	}

	static IEnumerator LoadAndLogin(Action end)
	{
		yield return WebModelData.GetInstance.MasterData.UpdateTables();
		yield return ApiManager.GetInstance.Login();
		end();
	}

	// A child UI object holding the component, as the menus' prefabs hold their parts.
	static T Part<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent.transform, false);
		// Returns the component when the new object already has it, as RectTransform does, and
		// adds it otherwise.
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	static void SetField(object target, string field, object value)
	{
		// Reaches private and public instance fields, for the serialized references the menus keep
		// private.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}

	// Presses and releases the mouse button over two frames until the condition holds.
	static void TapUntil(Func<bool> condition)
	{
		Run(() => {
			// The button is down on even frames and up on odd ones, giving a press and a release
			// every two frames.
			EngineLoop.SetMouseButton(0, Time.frameCount % 2 == 0);
			return condition();
		});
		// Released at the end so the next step starts with the button up.
		EngineLoop.SetMouseButton(0, false);
	}

	static bool InState(Animator animator, string state)
	{
		// An inactive animator never counts as being in a state.
		return animator.gameObject.activeInHierarchy && animator.GetCurrentAnimatorStateInfo(0).IsName(state);
	}

	// Logs in as a player past the tutorial, lets the test set the user up, and loads the main scene.
	void OpenMainScene(Action<JObject> setUp = null)
	{
		BootAndRestart(user => {
			// Setting the tutorial to its end step makes the player one past the tutorial.
			user["tutorial"] = ApiConstants.TUTORIAL_END_STEP;
			if (setUp != null)
				setUp(user);
		});
		MenuTutorialHost.LoadMainScene();
	}

	static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	// Taps the object, then steps frames until the condition holds.
	static void TapThen(Component target, Func<bool> condition)
	{
		EngineLoop.Tap(target.gameObject);
		// One frame after the tap lets it be handled even when the condition already holds.
		EngineLoop.Step(GameHost.FrameTime);
		Run(condition);
	}

	// Characters, deck edition, then the first sub card slot of the first deck's leader.
	static MainUI_Deck_ObjectSelectionController OpenPicker()
	{
		TapThen(Find<MainUI_PortalController>().CharacterButton, () => Find<MainUI_CardMenuController>() != null);
		TapThen(Find<MainUI_CardMenuController>().DeckEditButton, () => Find<MainUI_DeckEditionController>() != null);
		// The first sub card slot of the first character in the first deck opens the picker.
		TapThen(Find<MainUI_DeckEditionController>().DeckEntries[0].Characters[0].SubCardEntryHolders[0], () => Find<MainUI_Deck_ObjectSelectionController>() != null);
		return Find<MainUI_Deck_ObjectSelectionController>();
	}

	// Opens the sort window with the list's button, taps the named choices and confirms.
	static void Choose(Button sortButton, params string[] choices)
	{
		DialogInventorySortController window = DialogManager.GetInstance.InventorySortController;
		TapThen(sortButton, () => window.IsOpen);
		foreach (string choice in choices)
			TapThen(window.ChoiceButtons.Find(x => x.name == choice), () => true);
		TapThen(window.ConfirmButton, () => !window.IsOpen);
	}

	[Fact]
	public void CardPickerListFollowsItsSortWindow()
	{
		// Gives the third card level 7 so the level sort has a clear leader.
		OpenMainScene(user => user["card"][2]["level"] = 7);
		MainUI_Deck_ObjectSelectionController picker = OpenPicker();
		Func<string[]> shown = () => {
			var names = new List<string>();
			foreach (Transform entry in picker.CardInventory.Holder)
				names.Add(entry.GetComponent<UICardEntry>().Card.Card.card_name);
			return names.ToArray();
		};
		// All three cards are listed before any sort or filter.
		Assert.Equal(3, shown().Length);
		// By level, Bastian's element switched off; then every element off matches no card.
		Choose(picker.CardInventory.SortButton, "Sort_Level", "Element_2");
		Assert.Equal(new[] { "Chika", "Akane" }, shown());
		Choose(picker.CardInventory.SortButton, "Element_1", "Element_3");
		Assert.Empty(shown());
	}

	[Fact]
	public void GadgetPickerListFollowsItsSortWindow()
	{
		OpenMainScene(user => {
			((JArray)user["gadget"]).Add(new JObject { ["id"] = 3, ["gadget_id"] = 1, ["level"] = 5 });
			((JArray)user["gadget"]).Add(new JObject { ["id"] = 4, ["gadget_id"] = 2, ["level"] = 9 });
		});
		MainUI_Deck_ObjectSelectionController picker = OpenPicker();
		Func<int[]> shown = () => {
			var ids = new List<int>();
			foreach (Transform entry in picker.GadgetInventory.Holder)
				ids.Add(entry.GetComponent<UIGadgetEntry>().Gadget.id);
			return ids.ToArray();
		};
		// Sorting by rarity with every gadget type listed shows user gadgets 2, 4, 1 and 3 in that
		// order.
		Choose(picker.GadgetInventory.SortButton, "Sort_Rarity", "Gadget_All");
		Assert.Equal(new[] { 2, 4, 1, 3 }, shown());
		Choose(picker.GadgetInventory.SortButton, "Sort_Level", "Gadget_2");
		// Sorting by level with only gadget type 2 shows user gadget 4, added at level 9, ahead of
		// user gadget 2.
		Assert.Equal(new[] { 4, 2 }, shown());
	}

	/// <summary>
	/// Each gacha asks its own cost in the confirmation.
	/// </summary>
	[Theory]
	[InlineData(1, "Spend 5 to draw 1?")]
	[InlineData(2, "Spend 3 to draw 1?")]
	public void DrawPlaysTheRevealOfWhatItDrew(int gachaId, string question)
	{
		OpenMainScene();
		// Waits until the gacha menu has listed its entries.
		TapThen(Find<MainUI_PortalController>().GachaButton, () => Find<MainUI_GachaController>()?.GachaEntries.Count > 0);
		MainUI_GachaController gacha = Find<MainUI_GachaController>();
		DialogYESNOController confirm = DialogManager.GetInstance.YESNOController;
		// The first price button of the chosen gacha opens the confirmation.
		TapThen(gacha.GachaEntries.Find(x => x.Gacha.gacha_id == gachaId).Buttons[0].Button, () => confirm.IsOpen);
		Assert.Equal(question, confirm.ContentText.text);
		TapThen(confirm.YESButton, () => Find<MainUI_GachaResultController>() != null);

		var revealed = new List<string>();
		ADialogObjectDetail[] details = { DialogManager.GetInstance.CardDetailController, DialogManager.GetInstance.GadgetDetailController };
		// Runs until the result screen's close button shows; meanwhile each detail dialog's name
		// is recorded once, and the host's next tap target is tapped.
		Run(() => {
			if (Find<MainUI_GachaResultController>().CloseButton.gameObject.activeInHierarchy)
				return true;
			Array.ForEach(details, x => { if (x.IsOpen && !revealed.Contains(x.NameText.text)) revealed.Add(x.NameText.text); });
			GameObject tap = MenuTutorialHost.GachaResultTap();
			if (tap != null)
				EngineLoop.Tap(tap);
			return false;
		});
		List<string> drawn = gacha.APIController.NewCards.ConvertAll(x => x.Card.card_name);
		drawn.AddRange(gacha.APIController.NewGadgets.ConvertAll(x => x.Gadget.gadget_name));
		// One draw gives one new card or gadget, and it is the one revealed.
		Assert.Single(drawn);
		Assert.Equal(drawn, revealed);
		// What was drawn joins the lists.
		Assert.Equal(User.card.Count, MainUI_CardEntryContainer.GetInstance.GetEntries().Count);
		Assert.Equal(User.gadget.Count, MainUI_GadgetEntryContainer.GetInstance.GetEntries().Count);
	}

	[Fact]
	public void QuestListShowsClearedAndLockedEntriesAndTheConfirmationItsMissions()
	{
		// Quest 1 is recorded as played once and won once.
		OpenMainScene(user => ((JArray)user["quest"]).Add(new JObject { ["quest_id"] = 1, ["total_cnt"] = 1, ["win_cnt"] = 1 }));
		TapThen(Find<MainUI_PortalController>().QuestButton, () => Find<MainUI_QuestCategoryController>() != null);
		TapThen(Find<MainUI_QuestCategoryController>().MainQuestButton, () => Find<MainUI_QuestSelectionController>()?.CurrentQuests.Count > 0);
		List<UIQuestEntry> quests = Find<MainUI_QuestSelectionController>().CurrentQuests;
		// Only the first quest is cleared; the first two can be tapped and the third is locked.
		Assert.Equal(new[] { true, false, false }, quests.ConvertAll(x => x.ClearIcon.activeSelf));
		Assert.Equal(new[] { true, true, false }, quests.ConvertAll(x => x.GetComponent<Button>().interactable));
		// The Old Castle's drop campaign has no end.
		Assert.True(quests[2].Campaign_Drop.gameObject.activeSelf);
		TapThen(quests[2], () => true);
		// Tapping the locked quest opens no confirmation.
		Assert.Null(Find<MainUI_QuestConfirmationController>());

		TapThen(quests[1], () => Find<MainUI_QuestConfirmationController>() != null);
		MainUI_QuestConfirmationController confirmation = Find<MainUI_QuestConfirmationController>();
		Assert.Equal("Defeat the boss", confirmation.MissionEntry.Text.text);
		// The first two sub-mission slots hold data and the third is empty.
		Assert.Equal(new[] { true, true, false }, confirmation.SubMissionEntries.ConvertAll(x => x.DataContainer.activeSelf));
		Assert.Equal("Find a treasure", confirmation.SubMissionEntries[1].Text.text);
	}

	[Fact]
	public void ShopAsksTheBirthdayOnceAndRefusesAnInvalidOne()
	{
		// No crystals left: a draw offers the shop.
		OpenMainScene(user => user["item"][0]["num"] = 0);
		DialogManager dialogs = DialogManager.GetInstance;
		DialogAgeConfirmationController age = dialogs.AgeConfirmationController;
		// The first YES confirms the draw; lacking crystals, a second yes/no appears, and its YES
		// closes it and moves on toward the shop.
		Action openShop = () => {
			TapThen(Find<MainUI_PortalController>().GachaButton, () => Find<MainUI_GachaController>()?.GachaEntries.Count > 0);
			TapThen(Find<MainUI_GachaController>().GachaEntries[0].Buttons[0].Button, () => dialogs.YESNOController.IsOpen);
			TapThen(dialogs.YESNOController.YESButton, () => dialogs.YESNOController.IsOpen);
			TapThen(dialogs.YESNOController.YESButton, () => !dialogs.YESNOController.IsOpen);
		};
		// Types the birthday, confirms it, then confirms the follow-up question.
		Action<string> enter = birthday => {
			age.BirthdayInput.text = birthday;
			TapThen(age.YESButton, () => dialogs.YESNOController.IsOpen);
			TapThen(dialogs.YESNOController.YESButton, () => !dialogs.YESNOController.IsOpen);
		};
		openShop();
		Assert.True(age.IsOpen);
		// Month 13 and day 40 do not form a date, so it is refused, the age dialog stays open and
		// the shop does not open.
		enter("20001340");
		Assert.Equal(Localization.Get("Dialog_Birthday_Invalid"), dialogs.OKController.ContentText.text);
		Assert.True(age.IsOpen);
		Assert.False(dialogs.ShopController.IsOpen);
		TapThen(dialogs.OKController.Button, () => !dialogs.OKController.IsOpen);

		// A minor confirms first, this time and the next, without a second birthday.
		enter(DateTime.UtcNow.AddYears(-10).ToString("yyyyMMdd"));
		// On the second pass the age dialog does not reopen, so the birthday was kept, but the
		// underage confirmation comes up each time.
		for (int time = 0; time < 2; time++) {
			Assert.False(age.IsOpen);
			Assert.Equal(Localization.Get("Dialog_ShopUnderage_Title"), dialogs.ShopUnderageController.TitleText.text);
			TapThen(dialogs.ShopUnderageController.YESButton, () => dialogs.ShopController.IsOpen);
			TapThen(dialogs.ShopController.Button, () => !dialogs.ShopController.IsOpen);
			if (time == 0)
				openShop();
		}
	}

	[Fact]
	public void CombineAndEvolutionReachTheServerAndPlayTheirAnimation()
	{
		// A second Bastian and a second Akane to spend, Akane at her highest level with the luck her evolution asks;
		// two Bronze Charms, one at its highest level.
		OpenMainScene(user => {
			var cards = (JArray)user["card"];
			cards.Add(new JObject { ["id"] = 4, ["card_id"] = 2, ["level"] = 1, ["luck"] = 1, ["created_at"] = 0 });
			cards.Add(new JObject { ["id"] = 5, ["card_id"] = 1, ["level"] = 1, ["luck"] = 1, ["created_at"] = 0 });
			cards[0]["level"] = 50;
			cards[0]["luck"] = 3;
			((JArray)user["gadget"]).Add(new JObject { ["id"] = 3, ["gadget_id"] = 1, ["level"] = 30 });
			((JArray)user["gadget"]).Add(new JObject { ["id"] = 4, ["gadget_id"] = 1, ["level"] = 1 });
		});
		TapThen(Find<MainUI_PortalController>().CharacterButton, () => Find<MainUI_CardMenuController>() != null);
		TapThen(Find<MainUI_CardMenuController>().CombineButton, () => Find<MainUI_CombineController>() != null);
		MainUI_CombineController combine = Find<MainUI_CombineController>();
		// Finds the entry on the combine screen for a user card id; the next line does the same
		// for gadgets.
		Func<int, Component> card = id => Array.Find(combine.CardHolder.GetComponentsInChildren<UICardEntry>(), x => x.Card.id == id);
		Func<int, Component> gadget = id => Array.Find(combine.GadgetHolder.GetComponentsInChildren<UIGadgetEntry>(), x => x.Gadget.id == id);
		// Taps the base, its materials and the button; the animations played until the menu is back, and the pictures
		// that the evolution showed.
		var pictures = new List<string>();
		// Taps the entries and the button, then records each animation seen playing until the
		// combine menu is active again. The evolution's base picture names go into pictures.
		Func<Button, Component[], List<string>> play = (button, entries) => {
			foreach (Component entry in entries)
				TapThen(entry, () => true);
			var played = new List<string>();
			TapThen(button, () => Find<MainUI_CombineEvolAnimationController>() != null);
			MainUI_CombineEvolAnimationController menu = Find<MainUI_CombineEvolAnimationController>();
			Run(() => {
				foreach (ACombineEvolAnimation animation in menu.GetComponentsInChildren<ACombineEvolAnimation>())
					if (InState(animation.Animator, animation.AnimationName) && !played.Contains(animation.AnimationName))
						played.Add(animation.AnimationName);
				EvolAnimationController evolution = menu.GetComponentInChildren<EvolAnimationController>();
				if (evolution != null && InState(evolution.Animator, evolution.AnimationName) && !pictures.Contains(evolution.BaseMaterial.texture.name))
					pictures.Add(evolution.BaseMaterial.texture.name);
				return combine.IsMenuActive;
			});
			return played;
		};
		// Bastian (user card 2) combined with the second Bastian (user card 4).
		Assert.Equal(new[] { "anim_Combine" }, play(combine.CombineButton, new[] { card(2), card(4) }));
		UserCard bastian = User.card.Find(x => x.id == 2);
		// Level and luck both rise to 2.
		Assert.Equal(2, bastian.level);
		Assert.Equal(2, bastian.luck);
		// The spent card is gone from the server's user data.
		Assert.Null(ServerUser["card"].FirstOrDefault(x => (int)x["id"] == 4));

		// The picture name before the evolution, for comparing with the one shown after it.
		string youngPicture = System.IO.Path.GetFileName(User.card.Find(x => x.id == 1).Card.IllustrationPath);
		Assert.Equal(new[] { "evolution_plusultra" }, play(combine.EvolveButton, new[] { card(1), card(5) }));
		UserCard akane = User.card.Find(x => x.id == 1);
		// The evolution showed the old picture first and then the new one.
		Assert.Equal(new[] { youngPicture, System.IO.Path.GetFileName(akane.Card.IllustrationPath) }, pictures);
		Assert.Equal("Veteran", akane.Card.card_alias);
		Assert.Equal(1, akane.level);
		// After the evolution the server's first card has card id 4.
		Assert.Equal(4, (int)ServerUser["card"][0]["card_id"]);

		// The Bronze Charm at its highest level (user gadget 3) evolves by spending the other one.
		play(combine.EvolveButton, new[] { gadget(3), gadget(4) });
		Assert.Equal("Silver Ring", User.gadget.Find(x => x.id == 3).Gadget.gadget_name);
		// The stone counts the server returned after the evolution.
		Assert.Equal(new[] { 8, 9 }, User.stone.ConvertAll(x => x.num));
	}

	[Fact]
	public void ConfirmedCardSortAndFilterOrderTheInventory()
	{
		Login();
		// Akane, Bastian and Chika: characters 1 to 3, elements 1 to 3, all at level 1.
		List<UICardEntry> entries = User.card.ConvertAll(card => {
			var entry = new GameObject("Card").AddComponent<UICardEntry>();
			entry.Initialize(card);
			return entry;
		});
		// Reversed so the sort has work to do.
		entries.Reverse();
		User.card[2].level = 7;
		var cache = new CardInventorySortCache();
		cache.TempCardSort.SetSort(CardInventory_Sort.Sorts.Level);
		// Bits 1 and 3 keep elements 1 and 3: 2 | 8 = 10, so Bastian's element 2 is left out.
		cache.TempCardFilter.elementFilter = (1 << 1) | (1 << 3);
		// After this the container's static comparison and predicate follow the cache's level sort
		// and element mask, as the next lines show, while IsApplied stays false.
		cache.ReadyToConfirm();
		Assert.False(MainUI_CardEntryContainer.CardSort.IsApplied);

		List<UICardEntry> shown = entries.FindAll(MainUI_CardEntryContainer.CardFilter.FilterPredicate);
		shown.Sort(MainUI_CardEntryContainer.CardSort.GetComparison());
		// Chika at level 7 leads, and Bastian is filtered out.
		Assert.Equal(new[] { "Chika", "Akane" }, shown.ConvertAll(x => x.Card.Card.card_name));

		// Akane and Bastian tie on level: the id order puts Akane first.
		entries.Sort(MainUI_CardEntryContainer.CardSort.GetComparison());
		Assert.Equal(new[] { "Chika", "Akane", "Bastian" }, entries.ConvertAll(x => x.Card.Card.card_name));
	}

	[Fact]
	public void GadgetListIsBuiltOverFramesAndStaysFilteredAndSorted()
	{
		Login();
		for (int i = 0; i < 30; i++)
			User.gadget.Add(new UserGadget { id = 10 + i, gadget_id = 1 + i % 2, level = i });
		GameObject entryPrefab = EngineLoop.NewPrefab("GadgetEntry", typeof(RectTransform), typeof(UIGadgetEntry));
		GameObject list = new GameObject("Gadgets");
		// Kept inactive so the prefabs and holder are set before activation starts building the
		// list.
		list.SetActive(false);
		var container = list.AddComponent<MainUI_GadgetEntryContainer>();
		container.GadgetEntryPrefab = container.RemoveGadgetEntryPrefab = entryPrefab.GetComponent<UIGadgetEntry>();
		container.Holder = list.transform;
		list.SetActive(true);
		// The container holds one loading lock while it builds over frames and releases it when
		// done.
		Assert.Equal(1, WorldManager.GetInstance.LoadingLockCount);
		Run(() => WorldManager.GetInstance.LoadingLockCount == 0);
		Assert.Equal(User.gadget.Count, container.GetEntries().Count);

		MainUI_GadgetEntryContainer.GadgetSort.SetSort(GadgetInventory_Sort.Sorts.Level);
		MainUI_GadgetEntryContainer.GadgetFilter.Copy(new GadgetInventory_Filter { GadgetID = 2 });
		List<UIGadgetEntry> shown = container.GetFilteredSortedEntries();
		Assert.All(shown, x => Assert.Equal(2, x.Gadget.gadget_id));
		// Filtered to type 2 and sorted by level, the level-29 gadget comes first.
		Assert.Equal(29, shown[0].Gadget.level);

		var best = new UserGadget { id = 99, gadget_id = 2, level = 50 };
		MainUI_GadgetEntryContainer.AddUserGadget(best);
		// The level-60 gadget is type 1, so the filter hides it and the level-50 one leads.
		MainUI_GadgetEntryContainer.AddUserGadget(new UserGadget { id = 98, gadget_id = 1, level = 60 });
		Assert.Same(best, container.GetFilteredSortedEntries()[0].Gadget);
		MainUI_GadgetEntryContainer.RemoveUserGadget(best);
		// Removing it brings the level-29 gadget back to the front.
		Assert.Equal(29, container.GetFilteredSortedEntries()[0].Gadget.level);
	}

	/// <summary>
	/// Registers the prefab as a resource under its own path, for the reveal to load.
	/// </summary>
	static GameObject AnimatorPrefab(string path)
	{
		GameObject prefab = EngineLoop.NewPrefab(path, typeof(RectTransform), typeof(Animator));
		EngineLoop.RegisterResource(path, prefab);
		return prefab;
	}

	[Fact]
	public void CardRevealShowsACutInAndTheDetailsOfEachCard()
	{
		Login();
		AnimatorPrefab("UIAnimations/Gacha/GachaAnimation/GachaAnimationPrefab");
		AnimatorPrefab("UIAnimations/Gacha/GachaMiddleAnimation/GachaMiddleAnimationPrefab");
		GameObject gacha = new GameObject("Gacha", typeof(RectTransform));
		var reveal = gacha.AddComponent<GachaAnimation_Card>();
		reveal.Holder = gacha.transform;
		var cards = new List<UserCard> { User.card[0], User.card[2] };
		Assert.NotNull(reveal.PlayAnimation(cards, 1));
		// A second call while the first reveal is playing returns null.
		Assert.Null(reveal.PlayAnimation(cards, 1));
		Assert.True(InputLocker.GetInstance.IsLocked);

		DialogCardDetailController details = DialogManager.GetInstance.CardDetailController;
		foreach (UserCard card in cards)
		{
			Animator cutIn = null;
			// Taps until a cut-in animator is in the RARITY_1 state, then until the card's detail
			// dialog opens.
			TapUntil(() => (cutIn = Array.Find(gacha.GetComponentsInChildren<Animator>(), x => InState(x, "RARITY_1"))) != null);
			TapUntil(() => details.IsOpen);
			Assert.Equal(card.Card.card_name, details.NameText.text);
			// Input is unlocked while the detail dialog waits to be closed.
			Assert.False(InputLocker.GetInstance.IsLocked);
			EngineLoop.Tap(details.CloseButton.gameObject);
			EngineLoop.Step(GameHost.FrameTime);
		}
		Run(() => !reveal.IsPlaying);
		Assert.False(InputLocker.GetInstance.IsLocked);
	}

	/// <summary>
	/// Exposes the protected DrawLots so the test can call it directly.
	/// </summary>
	class LotDrawer : GachaAnimation_Gadget
	{
		public int Draw(MasterData_GachaEffect effect)
		{
			return DrawLots(effect);
		}
	}

	[Fact]
	public void LotsDrawOnlyWeightedPatternsAndZeroWhenTheWeightsSumToZero()
	{
		var drawer = new GameObject("Lots").AddComponent<LotDrawer>();
		// With every weight at zero the draw returns 0.
		Assert.Equal(0, drawer.Draw(new MasterData_GachaEffect()));
		// Only movie3 has weight, so the draw always picks the third pattern, index 2.
		Assert.Equal(2, drawer.Draw(new MasterData_GachaEffect { movie3_rate = 5 }));
	}

	[Fact]
	public void PriceButtonShowsTheCostAndTheArtOfItsItem()
	{
		Login();
		Sprite crystal = Resources.Load<Sprite>("Icons/crystal");
		// Maps the free purchase item to the crystal sprite for the button to show.
		new GameObject("Common").AddComponent<CommonRessourceHolder>().ItemIcons.Add(
			new CommonRessourceHolder.ItemIcon { ItemType = MasterData_Item.Items.FreePurchaseItem, Icon = crystal });
		var entry = new GameObject("Price").AddComponent<MainUI_GachaButtonEntry>();
		entry.Button = Part<Image>(entry.gameObject, "Button").gameObject.AddComponent<Button>();
		entry.GachaTypeImage = Part<Image>(entry.gameObject, "Type");
		entry.ItemIcon = Part<Image>(entry.gameObject, "Icon");
		entry.ValueText = Part<Text>(entry.gameObject, "Value");
		entry.PayGachaSprite = Resources.Load<Sprite>("Gacha/pay");
		entry.MultiGachaSprite = Resources.Load<Sprite>("Gacha/multi");

		// Ten draws of the card gacha for 50 free crystals.
		entry.Initialize(WebModelData.GetInstance.MasterData.GachaPrices.GachaPrices.Find(x => x.gacha_id == 1 && x.draw_count == 10));
		Assert.Equal("50", entry.ValueText.text);
		Assert.Same(crystal, entry.ItemIcon.sprite);
		Assert.Same(entry.MultiGachaSprite, entry.GachaTypeImage.sprite);
		// A ten-draw price shows the multi-draw art, and the button shows the paid-draw sprite.
		Assert.Same(entry.PayGachaSprite, entry.Button.image.sprite);
	}

	/// <summary>
	/// Points every part of the animation at a child of root and at the shared animator.
	/// </summary>
	static void FillAnimation(ACombineEvolAnimation animation, Animator animator, GameObject root)
	{
		animation.Animator = animator;
		animation.BaseElementContainer = Part<RectTransform>(root, "Base");
		animation.ImageBG = Part<RawImage>(root, "BG");
		animation.BaseMaterial = Part<RawImage>(root, "Material");
		animation.ImageFG = Part<RawImage>(root, "FG");
		animation.Frame = Part<RawImage>(root, "Frame");
		animation.FrameElement = Part<RawImage>(root, "FrameElement");
	}

	[Fact]
	public void CombineOpensItsMenuPlaysResultAndLuckMaxThenCloses()
	{
		Login();
		GameObject menu = EngineLoop.NewPrefab("CombineEvolMenu", typeof(RectTransform), typeof(MainUI_CombineEvolAnimationController));
		menu.GetComponent<MainUI_CombineEvolAnimationController>().AnimHolder = menu.transform;
		// The menu prefab is registered where the menu manager loads it from.
		EngineLoop.RegisterResource(UIMenuDefinitions.GetPrefabPath(UIMenuDefinitions.Menu.CombineEvolAnimation), menu);
		// Both controllers sit on the same prefab and share one animator, which starts inactive.
		GameObject anim = EngineLoop.NewPrefab("CombineEvolAnimation", typeof(RectTransform), typeof(CombineAnimationController), typeof(EvolAnimationController));
		Animator animator = Part<Animator>(anim, "Animator");
		animator.gameObject.SetActive(false);
		FillAnimation(anim.GetComponent<CombineAnimationController>(), animator, anim);
		FillAnimation(anim.GetComponent<EvolAnimationController>(), animator, anim);
		// An animation that fails to load still closes the menu, the input lock and the loading icon.
		EngineLoop.RegisterResource("UIAnimations/CombineEvol/CombineEvolAnimation", null);
		MainUI_CombineEvolAnimationController.OpenCombine(MainUI_CombineController.CombineSuccessTypes.Normal, User.card[0], false);
		// The input lock is taken while the menu opens.
		Run(() => InputLocker.GetInstance.IsLocked);
		Run(() => UIMenuManager.GetInstance.CurrentMenu == null && !InputLocker.GetInstance.IsLocked && !DialogManager.GetInstance.LoadingIconController.IsOpen);
		EngineLoop.RegisterResource("UIAnimations/CombineEvol/CombineEvolAnimation", anim);

		MainUI_CombineEvolAnimationController.OpenCombine(MainUI_CombineController.CombineSuccessTypes.BonusLv1, User.card[0], true);
		var played = new List<string>();
		string[] states = { "anim_Combine", "compose_good", "compose_excellent", "compose_amazing", "luckmax" };
		Animator playing = null;
		// Waits for the menu and its animator, searching inactive children too.
		Run(() => UIMenuManager.GetInstance.CurrentMenu != null && (playing = UIMenuManager.GetInstance.CurrentMenu.GetComponentInChildren<Animator>(true)) != null);
		Assert.True(InputLocker.GetInstance.IsLocked);
		Run(() => {
			string state = Array.Find(states, x => InState(playing, x));
			if (state != null && !played.Contains(state))
				played.Add(state);
			return UIMenuManager.GetInstance.CurrentMenu == null;
		});
		// BonusLv1 with luck maxed plays the combine, then compose_excellent, then luckmax.
		Assert.Equal(new[] { "anim_Combine", "compose_excellent", "luckmax" }, played);
		Assert.False(InputLocker.GetInstance.IsLocked);

		// Holding a press ends the evolution at once.
		MainUI_CombineEvolAnimationController.OpenEvolution(User.card[0], User.card[1]);
		EngineLoop.SetMouseButton(0, true);
		// RunUntil returns true when the menu closes within ten frames.
		Assert.True(EngineLoop.RunUntil(() => UIMenuManager.GetInstance.CurrentMenu == null, GameHost.FrameTime, 10));
		Assert.False(playing.gameObject.activeSelf);

		// A card with a foreground, animated after a gadget, shows it.
		User.card[1].Card.fg_id = 1;
		foreach (IUserObject target in new IUserObject[] { User.gadget[0], User.card[1] }) {
			MainUI_CombineEvolAnimationController.OpenCombine(MainUI_CombineController.CombineSuccessTypes.Normal, target, false);
			Run(() => UIMenuManager.GetInstance.CurrentMenu != null);
			Run(() => UIMenuManager.GetInstance.CurrentMenu == null);
		}
		// After the gadget, the card with a foreground enables the foreground image.
		Assert.True(playing.transform.parent.GetComponent<CombineAnimationController>().ImageFG.enabled);
	}

	[Fact]
	public void QuestEntryShowsTheCampaignCostAndItsMissions()
	{
		Login();
		var entry = new GameObject("Quest").AddComponent<UIQuestEntry>();
		GameObject root = entry.gameObject;
		entry.FrameDesign = Part<Image>(root, "Frame");
		entry.Name = Part<Text>(root, "Name");
		entry.MissionText = Part<Text>(root, "Mission");
		entry.StaminaCost = Part<Text>(root, "Stamina");
		entry.NewIcon = Part<Image>(root, "New").gameObject;
		entry.ClearIcon = Part<Image>(root, "Clear").gameObject;
		entry.MultiPlayIcon_Solo = Part<Image>(root, "Solo");
		entry.MultiPlayIcon_Multi = Part<Image>(root, "Multi");
		entry.MultiPlayIcon_MultiON = Resources.Load<Sprite>("Quest/multi_on");
		entry.Campaign_Stamina = Part<UIQuestCampaignEntry>(root, "Stamina");
		entry.Campaign_Drop = Part<UIQuestCampaignEntry>(root, "Drop");
		entry.Campaign_Experience = Part<UIQuestCampaignEntry>(root, "Experience");
		entry.Campaign_Reward = Part<UIQuestCampaignEntry>(root, "Reward");
		entry.Campaign_Hero = Part<UIQuestCampaignEntry>(root, "Hero");

		// Forest Path costs 5; its running stamina campaign of 50% makes it 2.5, floored to 2.
		MasterData_Quest quest = WebModelData.GetInstance.MasterData.Quests.GetQuestForID(2);
		entry.Initialize(quest);
		Assert.Equal("Forest Path", entry.Name.text);
		// The reduced cost uses the campaign colour and shows the stamina campaign badge.
		Assert.Equal("2", entry.StaminaCost.text);
		Assert.Equal(entry.StaminaColor_Campaign, entry.StaminaCost.color);
		Assert.True(entry.Campaign_Stamina.gameObject.activeSelf);
		Assert.False(entry.Campaign_Drop.gameObject.activeSelf);
		// Quest 2 allows multiplayer, so the multi icon shows its on sprite.
		Assert.Same(entry.MultiPlayIcon_MultiON, entry.MultiPlayIcon_Multi.sprite);
		Assert.True(entry.NewIcon.activeSelf);

		var mission = new GameObject("Mission").AddComponent<UIQuestMissionEntry>();
		mission.Text = Part<Text>(mission.gameObject, "Text");
		mission.Initialize(quest.QuestMission);
		Assert.Equal("Defeat the boss", mission.Text.text);
		// A null mission hides the entry.
		mission.Initialize(null);
		Assert.False(mission.gameObject.activeSelf);
		var subMission = new GameObject("SubMission").AddComponent<UIQuestSubMissionEntry>();
		subMission.DataContainer = Part<Text>(subMission.gameObject, "Data").gameObject;
		subMission.EmptyContainer = Part<Text>(subMission.gameObject, "Empty").gameObject;
		// A null sub-mission shows the empty container and hides the data.
		subMission.Initialize(null);
		Assert.True(subMission.EmptyContainer.activeSelf);
		Assert.False(subMission.DataContainer.activeSelf);
	}

	/// <summary>
	/// Creates the private nested SoundSetting by reflection and gives it on and off buttons under
	/// root.
	/// </summary>
	static object SoundSetting(GameObject root, string name)
	{
		object setting = Activator.CreateInstance(typeof(DialodOptionController).GetNestedType("SoundSetting", BindingFlags.NonPublic));
		SetField(setting, "button_on", Part<Button>(root, name + "On"));
		SetField(setting, "button_off", Part<Button>(root, name + "Off"));
		return setting;
	}

	[Fact]
	public void OptionsTurnSoundsOffAndStepTheQuality()
	{
		GameObject root = new GameObject("Options");
		// Kept inactive while the private fields are set, so the component starts with all of them
		// in place.
		root.SetActive(false);
		var options = root.AddComponent<DialodOptionController>();
		SetField(options, "BGMSetting", SoundSetting(root, "BGM"));
		SetField(options, "SESetting", SoundSetting(root, "SE"));
		SetField(options, "VoiceSetting", SoundSetting(root, "Voice"));
		object quality = Activator.CreateInstance(typeof(DialodOptionController).GetNestedType("QualitySetting", BindingFlags.NonPublic));
		SetField(quality, "currentQuarity", Part<Text>(root, "Quality"));
		SetField(quality, "button_plus", Part<Button>(root, "Plus"));
		SetField(quality, "button_minus", Part<Button>(root, "Minus"));
		SetField(options, "quaritySetting", quality);
		root.SetActive(true);

		options.OpenDialog();
		Assert.True(options.IsOpen);
		Button bgmOn = root.transform.Find("BGMOn").GetComponent<Button>();
		Assert.True(bgmOn.gameObject.activeSelf);
		// Tapping BGM On sets the BGM volume to 0 and swaps to the Off button.
		EngineLoop.Tap(bgmOn.gameObject);
		EngineLoop.Step(GameHost.FrameTime);
		Assert.Equal(0f, SoundManager.GetInstance.BGMVolume);
		Assert.False(bgmOn.gameObject.activeSelf);
		Assert.True(root.transform.Find("BGMOff").gameObject.activeSelf);

		options.OnClickPlus();
		// One step up reaches level 3, labelled Ultra, and the plus button stops being
		// interactable.
		Assert.Equal(3, QualitySettings.GetQualityLevel());
		Assert.Equal(Localization.Get("QualitySetting_Ultra"), root.transform.Find("Quality").GetComponent<Text>().text);
		Assert.False(root.transform.Find("Plus").GetComponent<Button>().interactable);
	}

	[Fact]
	public void BirthdayInTheFutureIsRefusedAndAnAdultOneIsKept()
	{
		GameHost.Boot();
		var dialog = DialogManager.GetInstance.AgeConfirmationController;
		bool confirmed = false;
		dialog.Open(() => confirmed = true, null);
		// The two extra characters are cut off, leaving a date a year ahead.
		dialog.BirthdayInput.text = DateTime.UtcNow.AddYears(1).ToString("yyyyMMdd") + "99";
		Assert.Equal(8, dialog.BirthdayInput.text.Length);
		dialog.OnTap_YES_Play();
		Assert.Equal(Localization.Get("Dialog_Birthday_TooYoung"), DialogManager.GetInstance.OKController.ContentText.text);
		Assert.False(confirmed);
		// The refused birthday is not saved.
		Assert.False(PlayerPrefs.HasKey("Birthday"));

		// On a device whose calendar is not the Gregorian one, the date is still read as Gregorian.
		var culture = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("th-TH");
		try {
			dialog.BirthdayInput.text = "20000615";
			dialog.OnTap_Yes();
			EngineLoop.Tap(DialogManager.GetInstance.YESNOController.YESButton.gameObject);
			EngineLoop.Step(GameHost.FrameTime);
		} finally {
			System.Globalization.CultureInfo.CurrentCulture = culture;
		}
		Assert.True(confirmed);
		Assert.False(dialog.IsOpen);
		// The accepted birthday is stored in the yyyyMMdd form that was typed.
		Assert.Equal("20000615", PlayerPrefs.GetString("Birthday"));
	}

	[Fact]
	public void LessonTileMarksItsOwnTakenAndMissingCharacters()
	{
		Login();
		GameObject root = new GameObject("Tile");
		var tile = root.AddComponent<SubGame_CharacterSelectionEntry>();
		foreach (string image in new[] { "characterImage", "selectedImage", "lockImage", "AlreadySelectedImage" })
			SetField(tile, image, Part<Image>(root, image));
		Func<string, bool> shown = name => root.transform.Find(name).gameObject.activeSelf;
		// The free lesson teaches the first character; the ticket's lesson is empty.
		var manager = new GameObject("SubGame").AddComponent<SubGameManager>();
		// The current lesson is the second one, while the first is started with the taught
		// character.
		manager.CurrentLesson = User.lesson[1];
		UserCharacter taught = User.character[0];
		User.lesson[0].user_character_id = taught.id;
		User.lesson[0].LessonStart();
		tile.Initialize(taught);
		// Taught in another lesson, the character is marked as already taken.
		Assert.True(shown("AlreadySelectedImage"));
		Assert.False(shown("selectedImage"));
		Assert.NotNull(root.transform.Find("characterImage").GetComponent<Image>().sprite);

		manager.CurrentLesson = User.lesson[0];
		tile.Initialize(taught);
		// When the current lesson is the one teaching it, the character shows as selected.
		Assert.True(shown("selectedImage"));
		tile.Initialize(null);
		// A tile with no character shows the lock.
		Assert.True(shown("lockImage"));
	}
}
