/*
 * Calls Spawn on every SpawnPoint_Enemy found on the SpawnPoint transform and its children, then
 * succeeds; a null SpawnPoint just succeeds without spawning.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Marble-LD")]
public class ExecuteSpawn : MarbleLDAction
{
	public BBParameter<Transform> SpawnPoint = new BBParameter<Transform>();

	protected override AEntityCommand.ActionResult OnExecuteAction()
	{
		if (!SpawnPoint.isNull)
		{
			var spawners = SpawnPoint.value.GetComponentsInChildren<SpawnPoint_Enemy>();
			for (int i = 0; i < spawners.Length; i++)
			{
				spawners[i].Spawn();
			}
		}
		return AEntityCommand.ActionResult.Success;
	}
}
