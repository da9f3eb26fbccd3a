using UnityEngine.UI;

/// <summary>
/// The details of one owned object: name, level, a mark when it is new and, when asked, its stats.
/// </summary>
public abstract class ADialogObjectDetail : ADialog
{
	public Text NameText;
	public Text LevelText;
	public Text StatusText;
	public Image NewIcon;
	public Button CloseButton;

	protected override void Awake()
	{
		CloseButton.onClick.AddListener(Close);
		base.Awake();
	}

	protected void OpenDetails(string objectName, int level, int hp, int atk, int def, int sp, bool isNew, bool showStatus)
	{
		NameText.text = objectName;
		LevelText.text = level.ToString();
		StatusText.text = string.Format("HP {0} ATK {1} DEF {2} SP {3}", hp, atk, def, sp);
		StatusText.gameObject.SetActive(showStatus);
		NewIcon.gameObject.SetActive(isNew);
		Open();
	}
}
