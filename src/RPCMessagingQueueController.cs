using UnityEngine;

/// <summary>
/// Sits beside NetworkManager's PhotonView; NetworkManager keeps it as its QueueController.
/// </summary>
public class RPCMessagingQueueController : MonoBehaviour
{
}
