using Models;

public class DialogCardDetailController : ADialogObjectDetail
{
	public void OpenDialog(UserCard card, bool isNew, bool showStatus)
	{
		OpenDetails(card.Card.card_name, card.level, card.hp, card.atk, card.def, card.sp, isNew, showStatus);
	}
}
