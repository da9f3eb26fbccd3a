using UnityEngine;

/// <summary>
/// Tells the other players of the room about the enemies that the master client spawns and wakes.
/// </summary>
public class NetworkEnemyLoader : SimpleSingleton<NetworkEnemyLoader>
{
	// Offline there is nobody to tell, so neither call sends anything.
	public void BroadcastEntity(AEntityContainer entityContainer)
	{
	}

	public void BroadcastEntityActivation(AEntityContainer entityContainer)
	{
	}
}
