using Models;
using UnityEngine.UI;

/// <summary>
/// One card of an inventory list: its name and level, and a button to pick it.
/// </summary>
public class UICardEntry : UIEntry<UserCard>
{
	public Text Name;
	public Text Level;
	public Button Button;

	public UserCard Card
	{
		get { return Model; }
	}

	public override void OnInitialize(UserCard model)
	{
		if (Name != null)
			Name.text = model.Card.card_name;
		if (Level != null)
			Level.text = model.level.ToString();
	}
}
