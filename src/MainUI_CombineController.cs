/// <summary>
/// The card combine menu; the combine animation reads its kinds of result.
/// </summary>
public class MainUI_CombineController
{
	/// <summary>
	/// How well a combine went, from the plain result up to the best bonus.
	/// </summary>
	public enum CombineSuccessTypes
	{
		Normal,
		BonusLv1,
		BonusLv2
	}
}
