/*
 * Shows a mission's name in a list row, or hides the whole row when given no mission.
 */
using UnityEngine;
using UnityEngine.UI;
using Models;

//-----------------------------------------------------------
// class UIQuestMissionEntry
//-----------------------------------------------------------
public class UIQuestMissionEntry : UIEntry<MasterData_Quest_Mission>
{
	public Text			Text;
	
	public override void OnInitialize(MasterData_Quest_Mission model)
	{
		if( model != null )
		{
			Text.text = model.name;
			gameObject.SetActive(true);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
};
