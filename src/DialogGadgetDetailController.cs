using Models;

public class DialogGadgetDetailController : ADialogObjectDetail
{
	public void OpenDialog(UserGadget gadget, bool isNew, bool showStatus)
	{
		GadgetDataModel data = new GadgetDataModel(gadget.Gadget, gadget.level);
		OpenDetails(gadget.Gadget.gadget_name, gadget.level, data.Natural_HP, data.Natural_ATK, data.Natural_DEF, data.Natural_SP, isNew, showStatus);
	}
}
