using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads each menu once under itself and shows one at a time; closing the current menu goes back to
/// the one opened before it.
/// </summary>
public class UIMenuManager : MonoSingleton<UIMenuManager>
{
	private readonly Dictionary<UIMenuDefinitions.Menu, UIMenu> loadedMenus = new Dictionary<UIMenuDefinitions.Menu, UIMenu>();
	/// <summary>
	/// The opened menus, the current one last.
	/// </summary>
	private readonly List<UIMenu> openedMenus = new List<UIMenu>();
	private int openingCount;

	public UIMenu CurrentMenu
	{
		get { return openedMenus.Count > 0 ? openedMenus[openedMenus.Count - 1] : null; }
	}

	/// <summary>
	/// True from an OpenMenu call until its menu is shown.
	/// </summary>
	public bool IsOpeningMenu
	{
		get { return openingCount > 0; }
	}

	public UIMenu GetLoadedUIMenu(UIMenuDefinitions.Menu menu)
	{
		UIMenu uiMenu;
		loadedMenus.TryGetValue(menu, out uiMenu);
		return uiMenu;
	}

	/// <summary>
	/// Ends once the menu is loaded and shown.
	/// </summary>
	public Coroutine OpenMenu(UIMenuDefinitions.Menu menu)
	{
		return StartCoroutine(OpenMenu_IE(menu));
	}

	private IEnumerator OpenMenu_IE(UIMenuDefinitions.Menu menu)
	{
		openingCount++;
		UIMenu uiMenu = GetLoadedUIMenu(menu);
		if (uiMenu == null)
		{
			AssetBundleLoadAssetOperation<GameObject> operation = AssetLoader.LoadAssetAsync<GameObject>(UIMenuDefinitions.GetPrefabPath(menu));
			yield return operation;
			GameObject prefab = operation.GetAsset<GameObject>();
			if (prefab == null)
			{
				Debug.LogError("UIMenuManager: no prefab for menu " + menu);
				openingCount--;
				yield break;
			}
			GameObject menuObject = Instantiate(prefab, transform, false);
			menuObject.SetActive(false);
			uiMenu = menuObject.AddMissingComponent<UIMenu>();
			uiMenu.MenuType = menu;
			loadedMenus[menu] = uiMenu;
		}
		if (CurrentMenu == uiMenu)
		{
			openingCount--;
			yield break;
		}
		if (CurrentMenu != null)
			Deactivate(CurrentMenu);
		openedMenus.Remove(uiMenu);
		openedMenus.Add(uiMenu);
		Activate(uiMenu);
		openingCount--;
	}

	public void CloseCurrentMenu()
	{
		UIMenu current = CurrentMenu;
		if (current == null)
			return;
		openedMenus.RemoveAt(openedMenus.Count - 1);
		Deactivate(current);
		if (CurrentMenu != null)
			Activate(CurrentMenu);
	}

	private static void Activate(UIMenu menu)
	{
		menu.gameObject.SetActive(true);
		foreach (AUIMenuEventListener listener in menu.GetComponentsInChildren<AUIMenuEventListener>(true))
			listener.OnMenuActivate();
	}

	private static void Deactivate(UIMenu menu)
	{
		foreach (AUIMenuEventListener listener in menu.GetComponentsInChildren<AUIMenuEventListener>(true))
			listener.OnMenuDeactivate();
		menu.gameObject.SetActive(false);
	}
}
