/// <summary>
/// The icon shown while the game waits for the server; it blocks input beneath it.
/// </summary>
public class DialogLoadingIconController : ADialog
{
}
