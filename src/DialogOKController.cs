using System;
using UnityEngine.UI;

/// <summary>
/// A message with one OK button; the OK closes it, then runs the caller's action.
/// </summary>
public class DialogOKController : ADialog
{
	public Text TitleText;
	public Text ContentText;
	public Button Button;

	private Action onOK;

	protected override void Awake()
	{
		this.Button.onClick.AddListener(this.OnTap_OK);
		base.Awake();
	}

	public void OpenDialog(string title, string content, Action onOK)
	{
		this.TitleText.text = title;
		this.ContentText.text = content;
		this.onOK = onOK;
		this.Open();
	}

	public void OnTap_OK()
	{
		var action = this.onOK;
		this.onOK = null;
		this.Close();
		if (action != null) { action(); }
	}
}
