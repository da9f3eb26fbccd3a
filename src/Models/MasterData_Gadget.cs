/*
 * A gadgets row whose illustration path pads illust_id to four digits, as gadget_0042 for 42.
 */
namespace Models
{
	[System.Serializable]
	public class MasterData_Gadget : master_gadgets_data
	{
		public string IllustrationPath
		{
			get { return string.Format("Textures/GadgetIllustrations/gadget_{0:0000}", this.illust_id); }
		}
	}
}
