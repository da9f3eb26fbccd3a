/*
 * A gadget the user owns, with its level and exp; Gadget finds its master row by gadget_id, or
 * returns null when none matches.
 */
namespace Models
{
	public class UserGadget : WebModelBase, IUserObject
	{
		public int id { get; set; }
		public int gadget_id { get; set; }
		public int level { get; set; }
		public int exp { get; set; }

		public MasterData_Gadget Gadget
		{
			get { return MonoSingleton<WebModelData>.GetInstance.MasterData.Gadgets.GetGadgetForGadgetId(this.gadget_id); }
		}
	}
}
