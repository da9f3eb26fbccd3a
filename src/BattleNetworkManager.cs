/// <summary>
/// The battle's side of the network: whether the master client changed during the battle, in which
/// case the new master does not decide the end of the game.
/// </summary>
public class BattleNetworkManager : SimpleSingleton<BattleNetworkManager>
{
	public bool ChangedMasterClient { get; set; }

	private void OnEnable()
	{
		if (MonoSingleton<NetworkManager>.HasInstance())
		{
			MonoSingleton<NetworkManager>.GetInstance.OnMasterClientSwitchedAction += OnMasterClientSwitched;
		}
	}

	private void OnDisable()
	{
		if (MonoSingleton<NetworkManager>.HasInstance())
		{
			MonoSingleton<NetworkManager>.GetInstance.OnMasterClientSwitchedAction -= OnMasterClientSwitched;
		}
	}

	private void OnMasterClientSwitched(PhotonPlayer newMasterClient)
	{
		ChangedMasterClient = true;
	}
}
