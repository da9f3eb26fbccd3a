using Models;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The slot of one campaign type on a quest entry: shown while it holds a campaign, with the rate
/// of all its campaigns together.
/// </summary>
public class UIQuestCampaignEntry : MonoBehaviour
{
	public Text RateText;

	private int campaignCount;
	private int totalRate;

	public void AddCampaign(MasterData_Quest_Campaign campaign)
	{
		campaignCount++;
		totalRate += campaign.val;
		if (RateText != null)
			RateText.text = totalRate + "%";
		gameObject.SetActive(true);
	}

	public void Clear()
	{
		campaignCount = 0;
		totalRate = 0;
		gameObject.SetActive(false);
	}

	public bool IsValid()
	{
		return campaignCount > 0;
	}
}
