using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A scene's way to the game server: the replies to the requests it launched come out of
/// OnReceivedApiResult.
/// </summary>
public class APIGenericController : MonoBehaviour
{
	public event Action<ApiConstants.RequestErrors, Hashtable> OnReceivedApiResult;

	public Coroutine LaunchRequest(string path, Hashtable data)
	{
		return this.LaunchRequest(path, data, false);
	}

	/// <summary>
	/// Ends when the reply has been handed out.
	/// </summary>
	public Coroutine LaunchRequest(string path, Hashtable data, bool showLoadingIcon)
	{
		return this.StartCoroutine(this.LaunchRequest_IE(path, data, showLoadingIcon));
	}

	private IEnumerator LaunchRequest_IE(string path, Hashtable data, bool showLoadingIcon)
	{
		if (showLoadingIcon) { DialogManager.OpenDialog_LoadingIcon(); }
		var apiManager = MonoSingleton<ApiManager>.GetInstance;
		yield return apiManager.SendRequest(apiManager.CreateRequest(path, data), (error, reply) => {
			if (showLoadingIcon) { DialogManager.CloseDialog_LoadingIcon(); }
			this.OnResult(error, reply);
		});
	}

	private void OnResult(ApiConstants.RequestErrors error, Hashtable data)
	{
		if (this.OnReceivedApiResult != null) { this.OnReceivedApiResult(error, data); }
	}
}
