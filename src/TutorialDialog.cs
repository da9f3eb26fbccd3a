/// <summary>
/// Describes one tutorial message by its content key and layout; unset fields default to a Center
/// frame, Left navi, locked input and no icon.
/// </summary>
public class TutorialDialog
{
	public enum FrameAnchors
	{
		Top,
		Center,
		Bottom
	}

	public enum NaviAnchors
	{
		Left,
		Right
	}

	public string ContentKey = string.Empty;

	public TutorialDialog.FrameAnchors FrameAnchor = TutorialDialog.FrameAnchors.Center;

	public TutorialDialog.NaviAnchors NaviAnchor;

	public bool LockInput = true;

	public bool DisplayIcon;
}
