using UnityEngine;

/// <summary>
/// Sends the game's events to the Adjust analytics SDK. This build carries no SDK, so each event
/// is written to the log.
/// </summary>
public class AdjustStarter : SimpleSingleton<AdjustStarter>
{
	public const string EndTutorialEventToken = "tutorial_end";

	public void SendEndTutorialEvent()
	{
		Debug.Log("Adjust: event " + EndTutorialEventToken);
	}
}
