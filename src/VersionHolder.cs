/// <summary>
/// The environment this build runs against.
/// </summary>
public static class VersionHolder
{
	public static GameConfig.EnvTypes EnvType = GameConfig.EnvTypes.Development;
}
