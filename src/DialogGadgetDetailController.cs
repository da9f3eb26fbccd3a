using Models;
using UnityEngine.UI;

/// <summary>
/// The details of one gadget: name, level, a mark when it is new and, when asked, the stats it adds.
/// </summary>
public class DialogGadgetDetailController : ADialog
{
	public Text NameText;
	public Text LevelText;
	public Text StatusText;
	public Image NewIcon;
	public Button CloseButton;

	protected override void Awake()
	{
		NameText = MakePart(NameText, "Name");
		LevelText = MakePart(LevelText, "Level");
		StatusText = MakePart(StatusText, "Status");
		NewIcon = MakePart(NewIcon, "NewIcon");
		CloseButton = MakePart(CloseButton, "CloseButton");
		CloseButton.onClick.AddListener(Close);
		base.Awake();
	}

	public void OpenDialog(UserGadget gadget, bool isNew, bool showStatus)
	{
		GadgetDataModel data = new GadgetDataModel(gadget.Gadget, gadget.level);
		NameText.text = gadget.Gadget.gadget_name;
		LevelText.text = gadget.level.ToString();
		StatusText.text = string.Format("HP {0} ATK {1} DEF {2} SP {3}", data.Natural_HP, data.Natural_ATK, data.Natural_DEF, data.Natural_SP);
		StatusText.gameObject.SetActive(showStatus);
		NewIcon.gameObject.SetActive(isNew);
		Open();
	}
}
