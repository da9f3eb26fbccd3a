using Models;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// The gacha menu: an entry for each gacha; a price button asks to confirm, then the draw runs and
/// its result is shown.
/// </summary>
public class MainUI_GachaController : AUIMenuEventListener
{
	public MainUI_Gacha_APIController APIController;
	public ScrollRect ScrollRect;
	public MainUI_GachaEntry GachaEntryPrefab;

	public List<MainUI_GachaEntry> GachaEntries = new List<MainUI_GachaEntry>();

	/// <summary>
	/// From the YES to a price's question until the result replaces this menu, or the draw fails.
	/// </summary>
	public bool IsExecutingGacha { get; private set; }

	public override void OnMenuActivate()
	{
		base.OnMenuActivate();
		if (GachaEntries.Count > 0)
		{
			return;
		}
		List<MasterData_Gacha> gachas = new List<MasterData_Gacha>(MonoSingleton<WebModelData>.GetInstance.MasterData.Gachas.Gachas);
		gachas.Sort((a, b) => a.sort.CompareTo(b.sort));
		foreach (MasterData_Gacha gacha in gachas)
		{
			MainUI_GachaEntry entry = Instantiate(GachaEntryPrefab, ScrollRect.transform, false);
			entry.Initialize(gacha);
			foreach (MainUI_GachaButtonEntry button in entry.Buttons)
			{
				MasterData_GachaPrice price = button.Model;
				button.Button.onClick.AddListener(() => OnTap_Price(price));
			}
			GachaEntries.Add(entry);
		}
	}

	public override void OnMenuDeactivate()
	{
		base.OnMenuDeactivate();
		IsExecutingGacha = false;
	}

	/// <summary>
	/// Scrolls the list so that the entry is in view, the first entry at the top.
	/// </summary>
	public void ScrollToGacha(MainUI_GachaEntry entry)
	{
		int index = GachaEntries.IndexOf(entry);
		ScrollRect.verticalNormalizedPosition = GachaEntries.Count > 1 ? 1f - (float)index / (GachaEntries.Count - 1) : 1f;
	}

	private void OnTap_Price(MasterData_GachaPrice price)
	{
		DialogManager.OpenDialog_YESNO(string.Format(Localization.Get("Gacha_Confirm"), price.consume_num, price.draw_count), () => StartCoroutine(Draw_IE(price)), null);
	}

	private IEnumerator Draw_IE(MasterData_GachaPrice price)
	{
		IsExecutingGacha = true;
		yield return APIController.DoGachaAPI(price);
		if (APIController.NewCards.Count == 0 && APIController.NewGadgets.Count == 0)
		{
			IsExecutingGacha = false;
			yield break;
		}
		MainUI_GachaResultController.Open(price.gacha_id, APIController.NewCards, APIController.NewGadgets);
	}
}
