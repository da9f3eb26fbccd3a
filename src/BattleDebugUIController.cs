using UnityEngine;

/// <summary>
/// The battle's debug panel: shows the player's order queue while the command display is on.
/// </summary>
public class BattleDebugUIController : SimpleSingleton<BattleDebugUIController>
{
	public bool IsCommandDisplayActive;

	public string CommandString { get; private set; }

	public void SetCommandString(string commandString)
	{
		CommandString = commandString;
	}

	void OnGUI()
	{
		if (IsCommandDisplayActive)
		{
			GUILayout.Label(CommandString ?? string.Empty);
		}
	}
}
