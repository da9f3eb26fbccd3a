/*
 * Starts the SmartBeat crash reporter on Awake with an API key chosen by environment, then lets
 * other code attach the user ID and extra crash fields such as the last quest and battle map.
 */
using UnityEngine;

using SmartBeat;

public class SmartBeatManager : MonoSingleton<SmartBeatManager> {

[System.Serializable]
public class tSmartBeatkey
{
    public string Dev_AndroidApiKey;
	public string Rel_AndroidApiKey;
	public string Dev_iOSApiKey;
	public string Rel_iOSApiKey;
}

public SmartBeat.SmartBeatBehaviour _sb_behaviour;

[SerializeField]
public SmartBeatManager.tSmartBeatkey _sb_data;
[SerializeField]
public SmartBeatBehaviour.tSmartBeatParameter _sb_param;


protected override void Awake() {
	base.Awake();
	if( _sb_behaviour == null)
	{
		Debug.LogError("SmartBeat Not Referrence ");
		return ;
	}

	string s_key = string.Empty;

	// Production and Review count as release; every other environment uses the dev key.
	bool isDev = (VersionHolder.EnvType == GameConfig.EnvTypes.Production || VersionHolder.EnvType == GameConfig.EnvTypes.Review) ? false : true;

	if( isDev == false )
	{
		s_key = _sb_data.Rel_AndroidApiKey;
	}
	else
	{
		s_key = _sb_data.Dev_AndroidApiKey;
	}


	// An empty key leaves SmartBeat uninitialised, though later calls still forward to the
	// behaviour.
	if( s_key == string.Empty )
	{
		Debug.LogError("SmartBeat API key Not Found ");
		return ;
	}

	_sb_behaviour.Initialize(s_key, _sb_param);

}


public void SetUserID(string user_id)
{
	if( _sb_behaviour != null )
	{
		_sb_behaviour.SetUserID(user_id);
	}
}

public void SetQuestID(int questID)
{
	// Falls back to 0 when there is no current quest model or no selected quest.
	int quest_id = 0;

	if (MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel != null &&
		MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel.SelectedQuest != null )
	{
		quest_id = MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel.SelectedQuest.quest_id;
	}

	AddCrashExtraData("last_quest_id", quest_id.ToString());
}

public void SetBattleMap(string battlemap)
{
	AddCrashExtraData("last_battle_map", battlemap);
}


/// <summary>
/// Does nothing, without logging, when no behaviour is referenced.
/// </summary>
public void AddCrashExtraData(string key, string value)
{
	if( _sb_behaviour != null )
	{
		_sb_behaviour.AddExtraData(key , value);
	}
}




}
