using UnityEngine.UI;

/// <summary>
/// Asks how to play the selected quest; playing alone goes on to the choice of a support.
/// </summary>
public class MainUI_QuestConfirmationController : AUIMenuEventListener
{
	public Button SoloButton;

	private void Awake()
	{
		SoloButton.onClick.AddListener(() => MonoSingleton<UIMenuManager>.GetInstance.OpenMenu(UIMenuDefinitions.Menu.Quest_SupportSelection));
	}
}
