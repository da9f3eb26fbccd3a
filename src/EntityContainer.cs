/// <summary>
/// A fighter's container whose side is set by whoever spawns it.
/// </summary>
public class EntityContainer : AEntityContainer
{
	public void SetFaction(Factions faction)
	{
		Faction = faction;
	}
}
