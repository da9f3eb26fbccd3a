namespace Models
{
	[System.Serializable]
	public class MasterData_GachaPrice : master_gacha_prices_data
	{
		/// <summary>
		/// The item id paid for this draw, from its gacha; 0 when the gacha is unknown.
		/// </summary>
		public int ConsumeItem
		{
			get
			{
				var gacha = MonoSingleton<WebModelData>.GetInstance.MasterData.Gachas.GetGachaForID(this.gacha_id);
				return gacha == null ? 0 : gacha.consume_item_id;
			}
		}
	}
}
