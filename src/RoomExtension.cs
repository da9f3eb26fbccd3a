using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class RoomExtension
{
	// The room property that NetworkManager sets at creation to tell whether matchmaking is open.
	public const string IsMatchingKey = "is_matching";

	public static void SetIsInMatchmaking(this Room room, bool isInMatchmaking)
	{
		Hashtable properties = new Hashtable();
		properties.Add(IsMatchingKey, isInMatchmaking);
		room.SetCustomProperties(properties);
	}
}
