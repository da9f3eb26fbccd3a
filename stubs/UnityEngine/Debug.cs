// Stand-in for Unity's Debug: writes to the console (when the host asks) and keeps the log for tests.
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
			get { return true; }
		}

		private static void Write(string level, object message)
		{
			string line = level + (message == null ? "Null" : message.ToString());
			lock (Logs) {
				Logs.Add(line);
			}
			if (EchoToConsole) {
				Console.WriteLine(line);
			}
		}

		public static void Log(object message)
		{
			Write("", message);
		}

		public static void LogWarning(object message)
		{
			Write("[Warning] ", message);
		}

		public static void LogError(object message)
		{
			Write("[Error] ", message);
		}

		public static void LogException(Exception exception)
		{
			Write("[Exception] ", exception);
		}
	}
}
