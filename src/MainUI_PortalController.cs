/*
 * Binds each of the five menu bar buttons, through the Button component on its transform, to open
 * one menu through the shared menu manager.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu bar: each of its buttons opens its menu.
/// </summary>
public class MainUI_PortalController : MonoBehaviour
{
	public Transform HomeButton;
	public Transform GachaButton;
	public Transform QuestButton;
	public Transform CharacterButton;
	public Transform SubGameButton;

	private void Awake()
	{
		OpensMenu(HomeButton, UIMenuDefinitions.Menu.Home);
		OpensMenu(GachaButton, UIMenuDefinitions.Menu.Gacha);
		OpensMenu(QuestButton, UIMenuDefinitions.Menu.Quest_Category);
		OpensMenu(CharacterButton, UIMenuDefinitions.Menu.CardMenu);
		OpensMenu(SubGameButton, UIMenuDefinitions.Menu.SubGame_SlotSelection);
	}

	private static void OpensMenu(Transform button, UIMenuDefinitions.Menu menu)
	{
		// Each call captures its own menu argument, so every listener keeps the menu it was given.
		button.GetComponent<Button>().onClick.AddListener(() => MonoSingleton<UIMenuManager>.GetInstance.OpenMenu(menu));
	}
}
