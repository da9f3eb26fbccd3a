/// <summary>
/// The game's shared kinds: sound effects and character series.
/// </summary>
public static class Constants
{
	/// <summary>
	/// The menus' sound effects; each plays the clip of its name under SoundManager.UISEPath.
	/// </summary>
	public enum UISEType
	{
		Validate
	}

	/// <summary>
	/// The battle's sound effects; each plays the clip of its name under SoundManager.BattleSEPath.
	/// </summary>
	public enum BattleSE
	{
		CharacterSwitch
	}

	/// <summary>
	/// The series of a character, by the thousands of its voice id.
	/// </summary>
	public enum CharaType
	{
		Enemy,
		Students,
		Teacher
	}
}
