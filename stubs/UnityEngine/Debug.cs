// Stand-in for Unity's Debug: writes to the console (when the host asks), keeps the log for tests and hands each message to Application.logMessageReceived.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Debug
	{
		public static readonly List<string> Logs = new List<string>();
		public static bool EchoToConsole;

		public static bool isDebugBuild
		{
			// Fixed at true here, whereas Unity gives false in non-development player builds.
			get { return true; }
		}

		private static void Write(string level, object message, LogType type)
		{
			string text = message == null ? "Null" : message.ToString();
			string line = level + text;
			lock (Logs) {
				Logs.Add(line);
			}
			if (EchoToConsole) {
				Console.WriteLine(line);
			}
			Exception exception = message as Exception;
			Application.CallLogCallback(exception != null ? exception.GetType().Name + ": " + exception.Message : text, exception != null ? exception.StackTrace : string.Empty, type);
		}

		public static void Log(object message)
		{
			Write("", message, LogType.Log);
		}

		public static void LogWarning(object message)
		{
			Write("[Warning] ", message, LogType.Warning);
		}

		public static void LogError(object message)
		{
			Write("[Error] ", message, LogType.Error);
		}

		public static void LogException(Exception exception)
		{
			Write("[Exception] ", exception, LogType.Exception);
		}
	}
}
