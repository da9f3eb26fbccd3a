using Models;
using UnityEngine.UI;

/// <summary>
/// The details of one card: name, level, a mark when it is new and, when asked, its stats.
/// </summary>
public class DialogCardDetailController : ADialog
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

	public void OpenDialog(UserCard card, bool isNew, bool showStatus)
	{
		NameText.text = card.Card.card_name;
		LevelText.text = card.level.ToString();
		StatusText.text = string.Format("HP {0} ATK {1} DEF {2} SP {3}", card.hp, card.atk, card.def, card.sp);
		StatusText.gameObject.SetActive(showStatus);
		NewIcon.gameObject.SetActive(isNew);
		Open();
	}
}
