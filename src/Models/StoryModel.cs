namespace Models
{
	/// <summary>
	/// The story the player is reading.
	/// </summary>
	public class StoryModel : WebModelBase
	{
	}
}
