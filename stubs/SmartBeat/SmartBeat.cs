// Stand-in for the SmartBeat crash-reporting SDK: keeps the key, user id, extra data and switches it was given, and logs each call;
// once initialised it hears Unity's logged messages: each exception becomes a crash report, and with log redirect on each message is kept.
using System.Collections.Generic;
using UnityEngine;

namespace SmartBeat
{
	public static class SmartBeat
	{
		// Stand-in: what the game handed over so far.
		public static string ApiKey { get; private set; }
		public static string UserId { get; private set; }
		public static readonly Dictionary<string, string> ExtraData = new Dictionary<string, string>();
		public static readonly List<string> Switches = new List<string>();
		// Stand-in: the crash reports (each logged exception with its stack trace) and the redirected log lines.
		public static readonly List<string> CrashReports = new List<string>();
		public static readonly List<string> RedirectedLogs = new List<string>();
		private static string logRedirectTag;

		public static bool IsInitialized
		{
			get { return ApiKey != null; }
		}

		// Stand-in: forgets everything, as a fresh process would.
		public static void Reset()
		{
			ApiKey = null;
			UserId = null;
			ExtraData.Clear();
			Switches.Clear();
			CrashReports.Clear();
			RedirectedLogs.Clear();
			logRedirectTag = null;
			Application.logMessageReceived -= OnLogMessage;
		}

		public static void init(string apiKey, bool enable)
		{
			ApiKey = apiKey;
			Debug.Log("SmartBeat init key=" + apiKey + " enabled=" + enable);
			Application.logMessageReceived -= OnLogMessage;
			if (enable) {
				Application.logMessageReceived += OnLogMessage;
			}
		}

		private static void OnLogMessage(string condition, string stackTrace, LogType type)
		{
			if (type == LogType.Exception) {
				CrashReports.Add(condition + "\n" + stackTrace);
			}
			if (logRedirectTag != null) {
				RedirectedLogs.Add(logRedirectTag + ": " + condition);
			}
		}

		public static void enableScreenshot()
		{
			Switch("screenshot");
		}

		public static void enableLog()
		{
			Switch("log");
		}

		public static void enableDebugLog(string tag)
		{
			Switch("debuglog:" + tag);
		}

		public static void enableLogRedirect(string tag)
		{
			logRedirectTag = tag;
			Switch("logredirect:" + tag);
		}

		private static void Switch(string name)
		{
			if (!Switches.Contains(name)) {
				Switches.Add(name);
			}
			Debug.Log("SmartBeat enable " + name);
		}

		public static void onPause(bool pause)
		{
			Debug.Log("SmartBeat " + (pause ? "paused" : "resumed"));
		}

		public static void setUserId(string userId)
		{
			UserId = userId;
			Debug.Log("SmartBeat user id=" + userId);
		}

		public static void addExtraData(string key, string value)
		{
			ExtraData[key] = value;
			Debug.Log("SmartBeat extra " + key + "=" + value);
		}
	}
}
