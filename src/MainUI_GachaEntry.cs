using Models;
using System.Collections.Generic;

/// <summary>
/// One gacha of the gacha menu, with a price button for each way to draw it.
/// </summary>
public class MainUI_GachaEntry : UIEntry<MasterData_Gacha>
{
	public MainUI_GachaButtonEntry ButtonEntryPrefab;
	public List<MainUI_GachaButtonEntry> Buttons = new List<MainUI_GachaButtonEntry>();

	public MasterData_Gacha Gacha
	{
		get { return Model; }
	}

	public override void OnInitialize(MasterData_Gacha model)
	{
		foreach (MasterData_GachaPrice price in MonoSingleton<WebModelData>.GetInstance.MasterData.GachaPrices.GachaPrices.FindAll(x => x.gacha_id == model.gacha_id))
		{
			MainUI_GachaButtonEntry button = Instantiate(ButtonEntryPrefab, transform, false);
			button.Initialize(price);
			Buttons.Add(button);
		}
	}
}
