using Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Sends the game's requests to the game server and hands out its replies. A request is a JSON
/// object with the session and the data; a reply is a JSON object with the error code, the
/// server's time and the data. The server's time is kept so the game's clock follows it.
/// </summary>
public class ApiManager : MonoSingleton<ApiManager>
{
	private static int lastRequestID;
	private static bool hasServerTime;
	private static long serverTimeStamp;
	private static float serverTimeReceivedAt;

	/// <summary>
	/// Every reply, with the id of the request it answers.
	/// </summary>
	public event Action<int, ApiConstants.RequestErrors, Hashtable> OnApiResultEvent;

	/// <summary>
	/// The server's time in seconds since 1970, moving on from the last reply; the device's clock
	/// until the first reply.
	/// </summary>
	public static long GetCurrentServerTimeStamp()
	{
		if (!hasServerTime)
		{
			return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}
		return serverTimeStamp + (long)(Time.realtimeSinceStartup - serverTimeReceivedAt);
	}

	/// <summary>
	/// The server's time (UTC).
	/// </summary>
	public static DateTime GetCurrentServerTime()
	{
		return DateTimeOffset.FromUnixTimeSeconds(GetCurrentServerTimeStamp()).UtcDateTime;
	}

	public static string GetCurrentServerTimeInLocalTimezoneString()
	{
		return GetCurrentServerTime().ToLocalTime().ToString("yyyy/MM/dd HH:mm:ss");
	}

	public NetApiInfo CreateRequest(string path, Hashtable data)
	{
		return new NetApiInfo { RequestID = ++lastRequestID, URL = GameConfig.APIURL + path, Data = data ?? new Hashtable() };
	}

	/// <summary>
	/// Sends the request; onResult hears its reply, then OnApiResultEvent does.
	/// </summary>
	public Coroutine SendRequest(NetApiInfo request, Action<ApiConstants.RequestErrors, Hashtable> onResult)
	{
		return this.StartCoroutine(this.SendRequest_IE(request, onResult));
	}

	private IEnumerator SendRequest_IE(NetApiInfo request, Action<ApiConstants.RequestErrors, Hashtable> onResult)
	{
		var body = new Hashtable();
		body["session_id"] = MonoSingleton<WebModelData>.GetInstance.UserAccount.session_id;
		body["data"] = request.Data;
		var headers = new Dictionary<string, string> { { "Content-Type", "application/json" } };
		var www = new WWW(request.URL, Encoding.UTF8.GetBytes(HTTP.JsonSerializer.Encode(body)), headers);
		yield return www;

		var error = ApiConstants.RequestErrors.ERROR_CONNECTION;
		var data = new Hashtable();
		var reply = string.IsNullOrEmpty(www.error) ? HTTP.JsonSerializer.Decode<Hashtable>(www.text) : null;
		if (reply != null && reply["error"] is long)
		{
			error = (ApiConstants.RequestErrors)(long)reply["error"];
			if (reply["time"] is long)
			{
				hasServerTime = true;
				serverTimeStamp = (long)reply["time"];
				serverTimeReceivedAt = Time.realtimeSinceStartup;
			}
			if (reply["data"] is Hashtable)
			{
				data = (Hashtable)reply["data"];
			}
		}
		else
		{
			Debug.LogError("ApiManager: no reply from " + request.URL + " : " + www.error);
		}

		if (onResult != null) { onResult(error, data); }
		if (this.OnApiResultEvent != null) { this.OnApiResultEvent(request.RequestID, error, data); }
	}

	/// <summary>
	/// Logs this device in, then loads the user's data.
	/// </summary>
	public Coroutine Login()
	{
		return this.StartCoroutine(this.Login_IE());
	}

	private IEnumerator Login_IE()
	{
		var webModelData = MonoSingleton<WebModelData>.GetInstance;
		var account = new UserAccount();
		account.uuid = DeviceIDManager.GetDeviceID();

		var login = new Hashtable();
		login["uuid"] = account.uuid;
		yield return this.SendRequest(this.CreateRequest("user/login", login), (error, data) => {
			if (error == ApiConstants.RequestErrors.None)
			{
				account.LoadData(data["account"] as Hashtable);
			}
		});
		if (!account.IsLoggedIn) { yield break; }
		webModelData.UserAccount = account;

		yield return this.SendRequest(this.CreateRequest("user/data", null), (error, data) => {
			if (error == ApiConstants.RequestErrors.None)
			{
				var userInfos = new UserInfos();
				userInfos.LoadData(data["user"] as Hashtable);
				webModelData.UserInfos = userInfos;
			}
		});
	}
}
