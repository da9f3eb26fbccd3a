/// <summary>
/// The battle's side of the network: whether the master client changed during the battle, in which
/// case the new master does not decide the end of the game.
/// </summary>
public class BattleNetworkManager : SimpleSingleton<BattleNetworkManager>
{
	public bool ChangedMasterClient { get; set; }
}
