// The scenes and boot objects that Unity's scene files would hold, built in code for the start and the tests.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public static class GameHost
{
	public const float FrameTime = 1f / 30f;
	public const string LoadingSceneName = "LoadingScene";
	public const string MaintenanceSceneName = "MaintenanceScene";
	// The network manager's view is a scene view: the same id for every player.
	public const int NetworkManagerViewID = 1;

	// The scenes the game loads by name, as their scene files would hold them.
	public static void RegisterScenes()
	{
		EngineLoop.RegisterScene(ResetSceneController.FirstSceneName, BuildStartScene);
		EngineLoop.RegisterScene(LoadingSceneName, () => new GameObject("Loading", typeof(LoadingSceneController)));
		EngineLoop.RegisterScene(MaintenanceSceneName, () => {
			GameObject root = new GameObject("Maintenance", typeof(MaintenanceSceneController));
			root.GetComponent<MaintenanceSceneController>().MessageText = Child(root, "Message", typeof(Text)).GetComponent<Text>();
		});
		EngineLoop.RegisterScene(ADVCheckController.ADVSceneName, () => {
			GameObject root = AddTutorialManager(new GameObject("ADV", typeof(ADVSceneController)));
			ADVSceneController story = root.GetComponent<ADVSceneController>();
			story.StoryText = Child(root, "Story", typeof(Text)).GetComponent<Text>();
			story.NextButton = Child(root, "Next", typeof(Image), typeof(Button)).GetComponent<Button>();
		});
		MenuTutorialHost.RegisterMainScene();
		DebugHost.RegisterScenes();
		BattleFlowHost.RegisterScenes();
	}

	// The start scene: the boot objects that live across scenes (made once: a reset comes back to this scene),
	// the dialog manager with its dialogs and the network manager with its view and RPC queue among them, the agreement
	// dialog and the scene's script.
	static void BuildStartScene()
	{
		if (UnityEngine.Object.FindObjectOfType<ApiGenericErrorManager>() == null) {
			GameObject dialogs = new GameObject("DialogManager");
			dialogs.SetActive(false);
			MenuTutorialHost.Fill(dialogs.AddComponent<DialogManager>(), dialogs);
			dialogs.SetActive(true);
			new GameObject("WorldManager", typeof(WorldManager), typeof(ScreenManager));
			new GameObject("ApiManager", typeof(ApiManager), typeof(ApiGenericErrorManager));
			new GameObject("ApplicationManager", typeof(ApplicationManager));
			GameObject network = new GameObject("NetworkManager");
			network.AddComponent<PhotonView>().viewID = NetworkManagerViewID;
			network.AddComponent<RPCMessagingQueueController>();
			network.AddComponent<NetworkManager>();
			GameObject smartBeat = new GameObject("SmartBeatManager");
			smartBeat.SetActive(false);
			SmartBeatManager manager = smartBeat.AddComponent<SmartBeatManager>();
			manager._sb_behaviour = smartBeat.AddComponent<SmartBeat.SmartBeatBehaviour>();
			manager._sb_data = new SmartBeatManager.tSmartBeatkey { Dev_AndroidApiKey = "host-dev-android", Rel_AndroidApiKey = "host-release-android" };
			manager._sb_param = new SmartBeat.SmartBeatBehaviour.tSmartBeatParameter { Log = true };
			smartBeat.SetActive(true);
		}
		GameObject root = new GameObject("StartSceneRoot");
		root.SetActive(false);
		DialogAgreementController agreement = Child(root, "DialogAgreement", typeof(DialogAgreementController)).GetComponent<DialogAgreementController>();
		agreement.BottomText = Child(agreement.gameObject, "Bottom", typeof(Text)).GetComponent<Text>();
		GameObject link = Child(agreement.gameObject, "Link", typeof(Image), typeof(Button));
		agreement.LinkText = Child(link, "Text", typeof(Text)).GetComponent<Text>();
		link.GetComponent<Button>().onClick.AddListener(agreement.OnTap_AgreementButton);
		MenuTutorialHost.Fill(agreement, agreement.gameObject);
		root.AddComponent<StartSceneController>().AgreementDialog = agreement;
		root.SetActive(true);
	}

	// The scene's tutorial manager, which saves the user's tutorial steps through its own request controller.
	public static GameObject AddTutorialManager(GameObject root)
	{
		MenuTutorialHost.Fill(root.AddComponent<TutorialManager>(), root);
		return root;
	}

	// Registers the scenes and loads the first scene until the world is ready; its script boots.
	public static void Boot()
	{
		RegisterScenes();
		UnityEngine.SceneManagement.SceneManager.LoadScene(ResetSceneController.FirstSceneName);
		Run(() => WorldManager.HasInstance() && WorldManager.GetInstance.IsReady, "boot into " + ResetSceneController.FirstSceneName);
	}

	// Runs the routine, then the action, as one coroutine.
	public static IEnumerator Then(IEnumerator routine, Action after)
	{
		yield return routine;
		after();
	}

	// A child object of the parent, as a scene file nests them: its components wake only if the parent is active.
	public static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		foreach (Type type in components) {
			go.AddComponent(type);
		}
		return go;
	}

	public static void Run(Func<bool> condition, string what, int maxFrames = 3000)
	{
		if (!EngineLoop.RunUntil(condition, FrameTime, maxFrames)) {
			throw new TimeoutException("Host: gave up waiting to " + what);
		}
	}
}
