/// <summary>
/// Tells the player their stamina is short and what they can do about it.
/// </summary>
public class DialogStaminaController : DialogOKController
{
	public enum StaminaMode
	{
		StaminaRecovery
	}

	public void OpenDialog(StaminaMode mode)
	{
		this.OpenDialog(Localization.Get("Dialog_Stamina_Title"), Localization.Get("Dialog_Stamina_" + mode), null);
	}
}
