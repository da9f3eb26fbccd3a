using System.Collections;
using UnityEngine;

/// <summary>
/// Starts a story scene (ADV): the story to play is left in WebModelData.CurrentADV for the ADV
/// scene, which is loaded as soon as the world may change scenes.
/// </summary>
public class ADVCheckController : SimpleSingleton<ADVCheckController>
{
	public const string ADVSceneName = "ADVScene";

	public Coroutine StartADV(Models.MasterData_Adv adv)
	{
		return this.StartCoroutine(this.StartADV_IE(adv));
	}

	private IEnumerator StartADV_IE(Models.MasterData_Adv adv)
	{
		MonoSingleton<WebModelData>.GetInstance.CurrentADV = adv;
		while (!MonoSingleton<WorldManager>.GetInstance.IsReady)
		{
			yield return null;
		}
		WorldManager.LoadLevel(ADVSceneName);
	}
}
