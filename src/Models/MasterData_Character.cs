/*
 * A characters row whose portrait path pads character_id to four digits, as portrait_0012 for 12.
 */
namespace Models
{
	[System.Serializable]
	public class MasterData_Character : master_characters_data
	{
		public string PortraitPath
		{
			get { return string.Format("Textures/CharacterPortraits/portrait_{0:0000}", this.character_id); }
		}
	}
}
