/*
 * Battle tutorial base; ResetInput releases held input and clears the local player's queued
 * commands.
 */
using UnityEngine;


public abstract class ABattleTutorialController : ATutorialController {

	protected void ResetInput()
	{
		SimpleSingleton<InputManager>.GetInstance.ForceRelease();
		var player = SimpleSingleton<PlayerManager>.GetInstance.MyPlayer;
		player.Input.Input.CommandController.ClearCommands();
	}


}
