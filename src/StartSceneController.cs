using System.Collections;
using UnityEngine;

/// <summary>
/// The start scene's script: the version check, the master data update, the agreement to the terms
/// on the first boot, the login, then the asset bundle scene, which goes on to the main scene. A reset of the game comes back here and runs
/// it again.
/// </summary>
public class StartSceneController : MonoBehaviour
{
	public const string MainSceneName = "MainScene";
	private const string KEY_Agreement = "Agreement";

	public DialogAgreementController AgreementDialog;

	private IEnumerator Start()
	{
		WebModelData webModelData = MonoSingleton<WebModelData>.GetInstance;
		WWW versionCheck = new WWW(GameConfig.APIURL + "version");
		yield return versionCheck;
		if (!string.IsNullOrEmpty(versionCheck.error))
		{
			DialogManager.OpenDialog_OK(Localization.Get("ERROR_CONNECTION"), ResetSceneController.ResetGame, true);
			yield break;
		}
		webModelData.CurrentVersionInfo.LoadData(HTTP.JsonSerializer.Decode<Hashtable>(versionCheck.text));
		yield return webModelData.MasterData.UpdateTables();
		// A table that failed to download has reset the game, which boots again from here.
		if (webModelData.MasterData.Tables.Exists(x => x.NeedCacheUpdate()))
		{
			yield break;
		}

		while (!PlayerPrefsHelper.GetBoolValue(KEY_Agreement, false))
		{
			bool answered = false;
			AgreementDialog.Open_Agreement(() => {
				PlayerPrefsHelper.SetBoolValue(KEY_Agreement, true);
				answered = true;
			}, () => answered = true);
			while (!answered)
			{
				yield return null;
			}
		}

		Models.UserAccount previousAccount = webModelData.UserAccount;
		yield return MonoSingleton<ApiManager>.GetInstance.Login();
		// A refused login is shown by the error manager, which also leads on from here.
		if (webModelData.UserAccount == previousAccount)
		{
			yield break;
		}
		while (!MonoSingleton<WorldManager>.GetInstance.IsReady)
		{
			yield return null;
		}
		WorldManager.LoadLevel(AssetBundleSceneController.SceneName);
	}
}
