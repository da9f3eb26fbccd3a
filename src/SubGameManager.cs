using Models;

/// <summary>
/// The lesson sub game of the scene: the lesson being set up.
/// </summary>
public class SubGameManager : SimpleSingleton<SubGameManager>
{
	public UserLesson CurrentLesson { get; set; }
}
