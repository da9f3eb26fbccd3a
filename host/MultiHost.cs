// The multiplayer start: joins the first multiplayer quest's room through NetworkManager, over the Photon relay that
// the first copy of the program on this machine hosts, and plays its battle with whoever joins.
using System;
using System.Threading;
using UnityEngine;

public static class MultiHost
{
	// The network manager's view is a scene view: the same id for every player.
	public const int NetworkManagerViewID = 1;

	// The network manager as its prefab holds it: its view and the RPC queue beside it.
	public static NetworkManager NewNetworkManager()
	{
		GameObject go = new GameObject("NetworkManager");
		go.AddComponent<PhotonView>().viewID = NetworkManagerViewID;
		go.AddComponent<RPCMessagingQueueController>();
		return go.AddComponent<NetworkManager>();
	}

	public static Models.MasterData_Quest FirstMultiQuest()
	{
		return WebModelData.GetInstance.MasterData.Quests.Quests.Find(q => q.MultiType != Models.MasterData_Quest.MultiTypes.SoloOnly);
	}
}
