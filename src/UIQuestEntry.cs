/*
 * Fills one quest list row from a quest record: its name, mission name, new and cleared badges,
 * stamina cost, a frame chosen by difficulty, solo/multi icons and up to three campaign badges.
 * OnInitialize is the entry point. It skips repeat calls with the same record, stores it in
 * CurrentModel, and then runs the refresh helpers. currStamina caches the last cost written, so
 * the cost text is only rewritten when it changes.
 */
using UnityEngine;

using UnityEngine.UI;
using Models;

//-----------------------------------------------------------
// class UIQuestEntry
//-----------------------------------------------------------
public class UIQuestEntry : UIEntry<MasterData_Quest>
{
    public Sprite							MultiPlayIcon_SoloON;
	public Sprite							MultiPlayIcon_SoloOFF;
	public Sprite							MultiPlayIcon_MultiON;
	public Sprite							MultiPlayIcon_MultiOFF;

	public Sprite							FrameDesign_Normal;
	public Sprite							FrameDesign_Hard;

	public Image							FrameDesign;
	public Text								Name;
    public Text								MissionText;
	public Text								StaminaCost;
	public Color							StaminaColor_Normal					= Color.black; 
	public Color							StaminaColor_Campaign				= Color.red; 
	public GameObject						NewIcon;
	public GameObject						ClearIcon;
	public Image							MultiPlayIcon_Solo;
	public Image							MultiPlayIcon_Multi;
	
	/// <summary>
	/// Each slot collects the campaigns of one type; refreshCampaigns clears and refills them for
	/// every new record.
	/// </summary>
	public UIQuestCampaignEntry				Campaign_Stamina		= null;
	public UIQuestCampaignEntry				Campaign_Drop			= null;
	public UIQuestCampaignEntry				Campaign_Experience		= null;
	public UIQuestCampaignEntry				Campaign_Reward			= null;
	public UIQuestCampaignEntry				Campaign_Hero			= null;
	
	MasterData_Quest						CurrentModel			= null;
	/// <summary>
	/// Last stamina value written to StaminaCost; -1 marks it as stale.
	/// </summary>
	int										currStamina				= 0;
	const int								MaxCampaignDisplayCount = 3;
	
	//-----------------------------------------------------------
	// functions
	private void refreshMultiplayIcon( MasterData_Quest model )
	{
		// Any MultiType value other than these three leaves both icon sprites as they were.
		switch( model.MultiType )
		{
		case MasterData_Quest.MultiTypes.ALL:
			MultiPlayIcon_Solo.sprite	= MultiPlayIcon_SoloON;
			MultiPlayIcon_Multi.sprite	= MultiPlayIcon_MultiON;
			break;
		
		case MasterData_Quest.MultiTypes.MultiOnly:
			MultiPlayIcon_Solo.sprite	= MultiPlayIcon_SoloOFF;
			MultiPlayIcon_Multi.sprite	= MultiPlayIcon_MultiON;
			break;
		
		case MasterData_Quest.MultiTypes.SoloOnly:
			MultiPlayIcon_Solo.sprite	= MultiPlayIcon_SoloON;
			MultiPlayIcon_Multi.sprite	= MultiPlayIcon_MultiOFF;
			break;
		}
	}

	private Sprite GetFrameDesign(MasterData_Quest model)
	{
		switch( model.Difficulty )
		{
		case MasterData_Quest.Difficulties.Normal:
			{
				return FrameDesign_Normal;
			}
		case MasterData_Quest.Difficulties.Hard:
			{
				return FrameDesign_Hard;
			}
		
		// Every difficulty other than Hard, including unlisted ones, gets the normal frame.
		default:
			return FrameDesign_Normal;
		}
	}

	/// <summary>
	/// Counts slots that report themselves valid, not campaigns, because several campaigns of one
	/// type share a slot.
	/// </summary>
	private int GetConcurrentCampaignCount()
	{
		int count = 0;
		count += Campaign_Stamina.IsValid()		? 1 : 0;
		count += Campaign_Drop.IsValid()		? 1 : 0;
		count += Campaign_Experience.IsValid()	? 1 : 0;
		count += Campaign_Reward.IsValid()		? 1 : 0;
		count += Campaign_Hero.IsValid()		? 1 : 0;

		return count;
	}
	
	private void refreshCampaigns( MasterData_Quest model )
	{
		// Clearing first keeps badges from a previously shown quest from carrying over.
		Campaign_Stamina.Clear();
		Campaign_Drop.Clear();
		Campaign_Experience.Clear();
		Campaign_Reward.Clear();
		Campaign_Hero.Clear();

		// The cap is checked before each campaign, so once three slots are valid, every remaining
		// campaign is ignored.
		for( int i=0; i<model.Campaigns.Count && GetConcurrentCampaignCount()<MaxCampaignDisplayCount; ++i )
		{
			if( model.Campaigns[i].IsValid )
			{
				switch( model.Campaigns[i].Type )
				{
				case MasterData_Quest_Campaign.Types.Stamina:
					Campaign_Stamina.AddCampaign( model.Campaigns[i] );
					break;
					
				case MasterData_Quest_Campaign.Types.Drop:
					Campaign_Drop.AddCampaign( model.Campaigns[i] );
					break;
					
				case MasterData_Quest_Campaign.Types.Experience:
					Campaign_Experience.AddCampaign( model.Campaigns[i] );
					break;
					
				case MasterData_Quest_Campaign.Types.Reward:
					Campaign_Reward.AddCampaign( model.Campaigns[i] );
					break;
					
				case MasterData_Quest_Campaign.Types.HeroPoint:
					Campaign_Hero.AddCampaign( model.Campaigns[i] );
					break;
				}
			}
		}
	}
	
	private void refreshStamina()
	{
		int stamina = CurrentModel.cost;

		int healFactor		= 0;
		int validCampaigns	= 0;

		// Percentages from every valid stamina campaign are summed, while invalid campaigns and
		// other types are skipped.
		for( int i=0; i<CurrentModel.Campaigns.Count; ++i )
		{
			if( CurrentModel.Campaigns[i].Type == MasterData_Quest_Campaign.Types.Stamina && CurrentModel.Campaigns[i].IsValid )
			{
				validCampaigns++;
				healFactor += CurrentModel.Campaigns[i].val;
			}
		}

		if( validCampaigns > 0 )
		{
			// The cost is scaled by the summed percentage, floored, and clamped at 0. A cost of 10
			// with one campaign of 50 gives floor(10 * 0.5) = 5; two campaigns of 50 sum to 100
			// and leave it at 10.
			stamina = Mathf.Max( Mathf.FloorToInt( stamina * ( healFactor / 100f ) ), 0 );
			StaminaCost.color = StaminaColor_Campaign;
		}
		else
		{
			StaminaCost.color = StaminaColor_Normal;
		}

		// The colour is set on every call, but the text only when the value differs from
		// currStamina.
		if( currStamina !=stamina )
		{
			StaminaCost.text = stamina.ToString();
			currStamina = stamina;
		}
	}
	
	public override void OnInitialize(MasterData_Quest model)
	{
		// Re-initializing with the same record does nothing.
		if( model == CurrentModel )
			return;
		
		CurrentModel = model;
		
		// A null record only clears CurrentModel; the widgets keep showing the previous quest.
		if( model != null )
		{
			NewIcon.SetActive( model.IsNew );
			ClearIcon.SetActive(model.IsCleared);
			Name.text = model.name;

			// Both ids are logged before the throw. Setup stops here, after the badges and name
			// were already set.
			if( model.QuestMission == null )
			{
				Debug.LogError( "QuestMission is null for main mission id : " + model.main_mission_id );
				Debug.LogError( "QuestMission is null for quest id : " + model.quest_id );

				throw new System.NullReferenceException("invalid quest mission");
			}

			MissionText.text = model.QuestMission.name;

			// Forces refreshStamina to write the text for a new record even when its cost matches
			// the previous one.
			currStamina		= -1;
			refreshStamina();

			FrameDesign.sprite = GetFrameDesign( model ); 

			refreshMultiplayIcon( model );
			
			refreshCampaigns( model );
		}
	}
	
	void Update()
	{
	}
};
