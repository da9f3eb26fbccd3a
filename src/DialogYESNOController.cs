using System;
using UnityEngine.UI;

/// <summary>
/// A question with YES and NO buttons; either closes it, then runs the caller's action for it.
/// </summary>
public class DialogYESNOController : ADialog
{
	public Text TitleText;
	public Text ContentText;
	public Text YESText;
	public Text NOText;
	public Button YESButton;
	public Button NOButton;

	private Action onYES;
	private Action onNO;

	protected override void Awake()
	{
		this.YESButton.onClick.AddListener(this.OnTap_YES);
		this.NOButton.onClick.AddListener(this.OnTap_NO);
		base.Awake();
	}

	public void OpenDialog(string title, string content, string yes, string no, Action onYES, Action onNO)
	{
		this.TitleText.text = title;
		this.ContentText.text = content;
		this.YESText.text = yes;
		this.NOText.text = no;
		this.onYES = onYES;
		this.onNO = onNO;
		this.Open();
	}

	public void OnTap_YES()
	{
		this.Answer(this.onYES);
	}

	public void OnTap_NO()
	{
		this.Answer(this.onNO);
	}

	private void Answer(Action action)
	{
		this.onYES = null;
		this.onNO = null;
		this.Close();
		if (action != null) { action(); }
	}
}
