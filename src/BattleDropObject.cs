using Models;
using UnityEngine;

/// <summary>
/// A drop lying where its enemy fell: it flies to the local player's fighter on the field, which
/// takes it once it is there.
/// </summary>
public class BattleDropObject : MonoBehaviour
{
	public float Speed = 6f;
	public float PickUpRange = 0.5f;

	public MasterData_DropObject Drop { get; set; }

	private void Update()
	{
		AEntityContainer player = SimpleSingleton<PlayerManager>.GetInstance.MyPlayer;
		if (player == null || !player.IsValid())
		{
			return;
		}
		Vector3 target = player.Entity.LocalTransform.position;
		transform.position = Vector3.MoveTowards(transform.position, target, Speed * Time.deltaTime);
		if ((target - transform.position).magnitude <= PickUpRange)
		{
			BattleDropManager dropManager = SimpleSingleton<BattleDropManager>.GetInstance;
			dropManager.ObtainDrop(Drop, dropManager.IsObjectiveItem(Drop));
			Destroy(gameObject);
		}
	}
}
