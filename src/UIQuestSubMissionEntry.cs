/*
 * Shows a sub-mission's name in a list slot. With no sub-mission, it switches to the empty
 * placeholder without changing the slot's own active state.
 */
using UnityEngine;
using UnityEngine.UI;
using Models;

//-----------------------------------------------------------
// class UIQuestSubMissionEntry
//-----------------------------------------------------------
public class UIQuestSubMissionEntry : UIEntry<MasterData_Quest_SubMission>
{
	public Text			Text;
	public GameObject	DataContainer;
	public GameObject	EmptyContainer;
	
	public override void OnInitialize(MasterData_Quest_SubMission model)
	{
		if( model != null )
		{
			Text.text = model.name;
			gameObject.SetActive(true);
			DataContainer.SetActive( true );
			EmptyContainer.gameObject.SetActive( false );
		}
		else
		{
			Clear();
		}
	}

	/// <summary>
	/// Swaps the data view for the placeholder; it can also be called directly to empty the slot.
	/// </summary>
	public void Clear()
	{
		DataContainer.SetActive( false );
		EmptyContainer.gameObject.SetActive( true );
	}
};
