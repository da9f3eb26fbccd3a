using System;
using UnityEngine.UI;

/// <summary>
/// The main scene's parts that stay over every menu, such as the back button.
/// </summary>
public class MainSceneAccessoryController : SimpleSingleton<MainSceneAccessoryController>
{
	[Serializable]
	public class BackButton
	{
		public Button Button;

		/// <summary>
		/// Goes back to the menu opened before the current one.
		/// </summary>
		public void OnTap_Back()
		{
			MonoSingleton<UIMenuManager>.GetInstance.CloseCurrentMenu();
		}
	}

	public BackButton BackButtonController;

	protected override void Awake()
	{
		base.Awake();
		BackButtonController.Button.onClick.AddListener(BackButtonController.OnTap_Back);
	}
}
