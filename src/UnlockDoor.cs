/*
 * Unlocks every WallElement on the Door transform and its children, then succeeds; without a Door
 * nothing is unlocked but it still succeeds.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Marble-LD")]
public class UnlockDoor : MarbleLDAction
{
	public BBParameter<Transform> Door = new BBParameter<Transform>();

	protected override AEntityCommand.ActionResult OnExecuteAction()
	{
		if (!Door.isNull)
		{
			var doors = Door.value.GetComponentsInChildren<WallElement>();
			for (int i = 0; i < doors.Length; i++)
			{
				doors[i].Unlock();
			}
		}
		return AEntityCommand.ActionResult.Success;
	}
}
