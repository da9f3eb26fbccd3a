// The start: does the Unity player's part for the game's scripts and steps frames, printing the game's log.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Debug.EchoToConsole = true;
		string dataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "game-host-data");
		EngineLoop.SetPersistentDataPath(dataPath);
		Debug.Log("Host: data folder " + dataPath);
		if (args.Length > 0 && args[0] == "multi") {
			return MultiHost.Run(dataPath);
		}

		DataHost.StartServer();
		GameHost.Boot();
		DataHost.Boot();
		MenuTutorialHost.Show();
		BattleFlowHost.Show();
		DebugHost.Show();

		Debug.Log("Host: done at frame " + Time.frameCount + ", " + Time.time.ToString("0.00") + " s");
		return 0;
	}
}
