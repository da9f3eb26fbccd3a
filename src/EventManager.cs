using Models;

/// <summary>
/// The event that the quest being played belongs to, through its area; a quest outside any event
/// is always open.
/// </summary>
public class EventManager : MonoSingleton<EventManager>
{
	public int SelectedEventID { get; private set; }

	private MasterData_Quest selectedEventQuest;

	public void SaveEventQuest()
	{
		CurrentQuestModel questModel = MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel;
		SelectedEventID = questModel.SelectedArea != null ? questModel.SelectedArea.event_id : 0;
		selectedEventQuest = questModel.SelectedQuest;
	}

	/// <summary>
	/// The event is open while its quest is open at the server time.
	/// </summary>
	public bool CheckSelectEventOpen()
	{
		return SelectedEventID <= 0 || (selectedEventQuest != null && selectedEventQuest.IsOpen);
	}
}
