// The main scene of the menus as its scene file and the menus' prefabs would hold it, and a player who taps what the
// menu tutorials ask for. Parts that a scene object or prefab leaves empty are made as child objects.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class MenuTutorialHost
{
	public const string MainSceneName = StartSceneController.MainSceneName;

	static readonly Dictionary<UIMenuDefinitions.Menu, Type> Menus = new Dictionary<UIMenuDefinitions.Menu, Type>
	{
		{ UIMenuDefinitions.Menu.Home, typeof(UIHomeAnimator) },
		{ UIMenuDefinitions.Menu.Gacha, typeof(MainUI_GachaController) },
		{ UIMenuDefinitions.Menu.Gacha_Result, typeof(MainUI_GachaResultController) },
		{ UIMenuDefinitions.Menu.Quest_Category, typeof(MainUI_QuestCategoryController) },
		{ UIMenuDefinitions.Menu.Quest_Selection, typeof(MainUI_QuestSelectionController) },
		{ UIMenuDefinitions.Menu.Quest_Confirmation, typeof(MainUI_QuestConfirmationController) },
		{ UIMenuDefinitions.Menu.Quest_SupportSelection, typeof(MainUI_SupportSelectionController) },
		{ UIMenuDefinitions.Menu.Quest_DeckSelection, typeof(MainUI_DeckSelectionController) },
		{ UIMenuDefinitions.Menu.CardMenu, typeof(MainUI_CardMenuController) },
		{ UIMenuDefinitions.Menu.Deck_Edition, typeof(MainUI_DeckEditionController) },
		{ UIMenuDefinitions.Menu.Deck_ObjectSelection, typeof(MainUI_Deck_ObjectSelectionController) },
		{ UIMenuDefinitions.Menu.SubGame_SlotSelection, typeof(MainUI_SubGameSlotSelectionController) },
		{ UIMenuDefinitions.Menu.SubGame_ItemSelection, typeof(MainUI_ItemSelectionController) },
		{ UIMenuDefinitions.Menu.SubGame_Result, typeof(MainUI_SubGameResultScene) },
		{ UIMenuDefinitions.Menu.SubGame_CharacterSelection, typeof(MainUI_CharacterSelectionController) },
		{ UIMenuDefinitions.Menu.SubGame_TimeSelection, typeof(MainUI_TimeSelectionController) },
		{ UIMenuDefinitions.Menu.CharacterStatus, typeof(MainUI_CharacterStatusSceneController) },
		{ UIMenuDefinitions.Menu.UserNameChange, typeof(MainUI_UserNameChangeController) },
		{ UIMenuDefinitions.Menu.Card_Combine, typeof(MainUI_CombineController) },
		{ UIMenuDefinitions.Menu.CombineEvolAnimation, typeof(MainUI_CombineEvolAnimationController) },
	};

	static readonly Type[] SceneParts =
	{
		typeof(TutorialManager), typeof(TutorialUIController), typeof(MainUI_PortalController), typeof(MainSceneAccessoryController),
		typeof(CommonRessourceHolder), typeof(BattleQuestStarter), typeof(SubGameManager), typeof(ADVCheckController), typeof(AdjustStarter),
		typeof(SubTutorial_Intro), typeof(SubTutorial_Gacha), typeof(SubTutorial_Quest), typeof(SubTutorial_DeckEdit), typeof(SubTutorial_SubGameSet),
		typeof(SubTutorial_SubGameClear), typeof(SubTutorial_Outro), typeof(SubTutorial_RefreshLoginBonus), typeof(SaveManager), typeof(MainSceneController),
		typeof(MainUI_CardEntryContainer), typeof(MainUI_GadgetEntryContainer),
	};

	// The draw reveals' animations, blank.
	static readonly string[] GachaAnimations =
	{
		"UIAnimations/Gacha/GachaAnimation/GachaAnimationPrefab", "UIAnimations/Gacha/GachaGadgetAnimation/GachaGadgetAnimationPrefab",
		"UIAnimations/Gacha/GachaMiddleAnimation/GachaMiddleAnimationPrefab",
	};

	static readonly Dictionary<Type, Component> prefabs = new Dictionary<Type, Component>();

	/// <summary>Registers the menus' prefabs and the main scene.</summary>
	public static void RegisterMainScene()
	{
		prefabs.Clear();
		foreach (KeyValuePair<UIMenuDefinitions.Menu, Type> menu in Menus) {
			GameObject prefab = EngineLoop.NewPrefab(menu.Key.ToString(), typeof(RectTransform), menu.Value);
			Fill(prefab.GetComponent(menu.Value), prefab);
			EngineLoop.RegisterResource(UIMenuDefinitions.GetPrefabPath(menu.Key), prefab);
		}
		// The animations' Animator sits beside them, so that the evolution clip's event swaps in the evolved card.
		GameObject combineEvol = EngineLoop.NewPrefab("CombineEvolAnimation", typeof(RectTransform), typeof(Animator), typeof(CombineAnimationController), typeof(EvolAnimationController));
		Animator animator = combineEvol.GetComponent<Animator>();
		animator.AddEvent("evolution_plusultra", 0.5f, "OnAnimEvolution");
		combineEvol.GetComponent<CombineAnimationController>().Animator = animator;
		combineEvol.GetComponent<EvolAnimationController>().Animator = animator;
		Fill(combineEvol.GetComponent<CombineAnimationController>(), combineEvol);
		Fill(combineEvol.GetComponent<EvolAnimationController>(), combineEvol);
		EngineLoop.RegisterResource("UIAnimations/CombineEvol/CombineEvolAnimation", combineEvol);
		// A quest entry is tapped as a whole.
		Prefab(typeof(UIQuestEntry)).gameObject.AddComponent<Button>();
		foreach (string animation in GachaAnimations) {
			EngineLoop.RegisterResource(animation, EngineLoop.NewPrefab(animation, typeof(RectTransform), typeof(Animator)));
		}
		EngineLoop.RegisterScene(MainSceneName, BuildMainScene);
	}

	/// <summary>Steps frames until the game has loaded the main scene and opened its home menu.</summary>
	public static void LoadMainScene()
	{
		GameHost.Run(() => SceneManager.GetActiveScene().name == MainSceneName && WorldManager.GetInstance.IsReady
			&& UIMenuManager.HasInstance() && UIMenuManager.GetInstance.CurrentMenu != null, "load " + MainSceneName);
	}

	/// <summary>
	/// The start's part: the tutorial that the game plays from the user's step through the scenes it leads to (the
	/// asset bundle scene, the battles, the stories), the player tapping what it asks for (NO once to its first
	/// question) and fighting in automatic control, each scene, hint and story logged, until the tutorial is over and
	/// the main scene idle, or until the game goes no further for a while.
	/// </summary>
	public static void Show()
	{
		string scene = null;
		string shown = null;
		TutorialManager.TutorialSteps step = TutorialManager.TutorialSteps.BEGIN;
		int idleFrames = 0;
		int stillFrames = 0;
		Play(() => {
			stillFrames++;
			if (SceneManager.GetActiveScene().name != scene || Step() != step) {
				scene = SceneManager.GetActiveScene().name;
				step = Step();
				stillFrames = 0;
				Debug.Log("Host: " + scene + " at tutorial step " + step);
			}
			TutorialUIController tutorialUI = TutorialUIController.GetInstance;
			bool hint = tutorialUI != null && tutorialUI.Frame.gameObject.activeSelf;
			ADVSceneController story = UnityEngine.Object.FindObjectOfType<ADVSceneController>();
			string text = hint ? tutorialUI.ContentText.text : story != null ? story.StoryText.text : shown;
			if (text != shown) {
				shown = text;
				stillFrames = 0;
				Debug.Log("Host: " + (hint ? "tutorial hint" : "story") + " \"" + shown + "\"");
			}
			bool busy = hint || !WorldManager.GetInstance.IsReady || scene != MainSceneName || tutorialUI.TapTarget != null
				|| UIMenuManager.GetInstance.IsOpeningMenu || DialogManager.GetInstance.LoadingIconController.IsOpen;
			idleFrames = busy ? 0 : idleFrames + 1;
			return (step == TutorialManager.TutorialSteps.END && idleFrames > 30) || stillFrames > 9000;
		}, 1, PlayerTap);
		Debug.Log("Host: tutorial step now " + Step() + " on " + SceneManager.GetActiveScene().name);
	}

	// What the player taps when the tutorial asks for nothing: on through a story, a name for the name window, on
	// through a draw's result; in a battle, a drag forward when asked to move, else automatic fighting.
	public static GameObject PlayerTap()
	{
		ADVSceneController story = UnityEngine.Object.FindObjectOfType<ADVSceneController>();
		MainUI_UserNameChangeController nameWindow = UnityEngine.Object.FindObjectOfType<MainUI_UserNameChangeController>();
		if (story != null) {
			return story.NextButton.gameObject;
		}
		if (nameWindow != null && nameWindow.IsMenuActive) {
			nameWindow.NameInput.text = "Hero";
			return nameWindow.OKButton.gameObject;
		}
		if (!BattlePhaseManager.HasInstance() || !BattlePhaseManager.GetInstance.IsInBattle) {
			return GachaResultTap();
		}
		bool isMoveAsked = BattleTutorialManager.GetInstance.GetCurrentAction() == BattleTutorialManager.Actions.Move;
		if (isMoveAsked == (BattleGameManager.GetInstance.CurrentInputType == BattleGameManager.PlayerInputTypes.Auto)) {
			return BattleUIController.GetInstance.InputModeContainer;
		}
		// Asked to move, the player drags up the screen, in manual control: the fighter walks forward.
		if (isMoveAsked) {
			EngineLoop.SetTouches(new Touch { position = new Vector2(640f, Time.frameCount % 30 == 0 ? 360f : 480f), phase = Time.frameCount % 30 == 0 ? TouchPhase.Began : TouchPhase.Moved });
		}
		return null;
	}

	static TutorialManager.TutorialSteps Step()
	{
		return (TutorialManager.TutorialSteps)Math.Min(WebModelData.GetInstance.UserInfos.tutorial, (int)TutorialManager.TutorialSteps.END);
	}

	static void BuildMainScene()
	{
		GameObject root = new GameObject(MainSceneName, typeof(RectTransform));
		root.SetActive(false);
		foreach (Type part in SceneParts) {
			GameObject partObject = Child(root, part.Name);
			Fill(partObject.AddComponent(part), partObject);
		}
		// The options dialog and the button that opens it, their clicks set in the inspector.
		GameObject optionsObject = Child(root, "DialogOption");
		DialodOptionController options = optionsObject.AddComponent<DialodOptionController>();
		Fill(options, optionsObject);
		optionsObject.transform.Find("button_plus").GetComponent<Button>().onClick.AddListener(options.OnClickPlus);
		optionsObject.transform.Find("button_minus").GetComponent<Button>().onClick.AddListener(options.OnClickMinus);
		Child(root, "OptionButton", typeof(Image), typeof(Button)).GetComponent<Button>().onClick.AddListener(options.OpenDialog);
		root.SetActive(true);
	}

	/// <summary>
	/// Steps frames until the condition holds, tapping what the tutorial asks for: its answer buttons (NO while
	/// noAnswers last), the control its finger points at or its hint; when it asks for nothing, what other names.
	/// </summary>
	public static void Play(Func<bool> until, int noAnswers = 0, Func<GameObject> other = null)
	{
		GameHost.Run(() => {
			if (until()) {
				return true;
			}
			TutorialUIController tutorialUI = TutorialUIController.GetInstance;
			GameObject tap = null;
			if (tutorialUI != null && tutorialUI.YESButton.gameObject.activeInHierarchy) {
				tap = (noAnswers-- > 0 ? tutorialUI.NOButton : tutorialUI.YESButton).gameObject;
			}
			else if (tutorialUI != null && tutorialUI.TapTarget != null) {
				tap = tutorialUI.TapTarget.gameObject;
			}
			else if (tutorialUI != null && tutorialUI.Frame.gameObject.activeInHierarchy) {
				tap = tutorialUI.Frame.gameObject;
			}
			else if (other != null) {
				tap = other();
			}
			if (tap != null) {
				EngineLoop.Tap(tap);
			}
			return false;
		}, "play the tutorial", 30000);
	}

	/// <summary>
	/// A player's tap while a draw's result shows: the open detail's close button, then the result's; meanwhile a
	/// press or a release of the screen, which moves the reveal on.
	/// </summary>
	public static GameObject GachaResultTap()
	{
		MainUI_GachaResultController result = UnityEngine.Object.FindObjectOfType<MainUI_GachaResultController>();
		DialogManager dialogs = DialogManager.GetInstance;
		foreach (ADialogObjectDetail detail in new ADialogObjectDetail[] { dialogs.CardDetailController, dialogs.GadgetDetailController }) {
			if (detail.IsOpen) {
				return detail.CloseButton.gameObject;
			}
		}
		if (result == null || result.CloseButton.gameObject.activeInHierarchy) {
			return result == null ? null : result.CloseButton.gameObject;
		}
		EngineLoop.SetMouseButton(0, Time.frameCount % 2 == 0);
		return null;
	}

	static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		List<Type> types = new List<Type>(components);
		types.Insert(0, typeof(RectTransform));
		GameObject child = new GameObject(name, types.ToArray());
		child.transform.SetParent(parent.transform, false);
		return child;
	}

	static Component Prefab(Type type)
	{
		Component prefab;
		if (!prefabs.TryGetValue(type, out prefab)) {
			GameObject prefabObject = EngineLoop.NewPrefab(type.Name, typeof(RectTransform), typeof(Image));
			prefab = prefabObject.GetComponent(type);
			if (prefab == null) {
				prefab = prefabObject.AddComponent(type);
			}
			prefabs[type] = prefab;
			Fill(prefab, prefabObject);
		}
		return prefab;
	}

	// Gives the game's own empty fields their parts: a "...Prefab" field a prefab, a field named Button the owner's own
	// button, a Button or Transform a child button, a GameObject or component a child, a serializable class an instance.
	public static void Fill(object target, GameObject owner)
	{
		for (Type t = target.GetType(); t != null && t.Assembly == typeof(UIMenu).Assembly; t = t.BaseType) {
			foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				Type type = field.FieldType;
				if (field.GetValue(target) != null || !(field.IsPublic || field.IsDefined(typeof(SerializeField), false))) {
					continue;
				}
				object value = null;
				if (field.Name.EndsWith("Prefab")) {
					value = Prefab(type);
				}
				else if (type == typeof(Button) && field.Name == "Button") {
					Button ownButton = owner.GetComponent<Button>();
					if (ownButton == null) {
						ownButton = owner.AddComponent<Button>();
					}
					value = ownButton;
				}
				else if (type == typeof(Button) || type == typeof(Transform) || type == typeof(RectTransform)) {
					GameObject button = Child(owner, field.Name, typeof(Image), typeof(Button));
					value = type == typeof(Button) ? (object)button.GetComponent<Button>() : button.transform;
				}
				else if (type == typeof(GameObject)) {
					value = Child(owner, field.Name);
				}
				else if (typeof(Component).IsAssignableFrom(type)) {
					Component part = Child(owner, field.Name).AddComponent(type);
					Fill(part, part.gameObject);
					value = part;
				}
				else if (type.IsClass && type.IsSerializable && type.Assembly == t.Assembly) {
					value = Activator.CreateInstance(type);
					Fill(value, owner);
				}
				if (value != null) {
					field.SetValue(target, value);
				}
			}
		}
	}
}
