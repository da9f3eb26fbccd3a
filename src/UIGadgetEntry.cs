using Models;
using UnityEngine.UI;

/// <summary>
/// One gadget of the inventory list: its name and level, and a button that can be turned off.
/// </summary>
public class UIGadgetEntry : UIEntry<UserGadget>
{
	public Text Name;
	public Text Level;
	public Button Button;
	/// <summary>
	/// One bit per reason the gadget cannot be picked (set in a deck, chosen as material); 0 when free.
	/// </summary>
	public int lockMask;

	public UserGadget Gadget
	{
		get { return Model; }
	}

	public override void OnInitialize(UserGadget model)
	{
		if (Name != null)
			Name.text = model.Gadget.gadget_name;
		if (Level != null)
			Level.text = model.level.ToString();
	}

	public void SetInteractive(bool isInteractive)
	{
		if (Button != null)
			Button.interactable = isInteractive;
	}
}
