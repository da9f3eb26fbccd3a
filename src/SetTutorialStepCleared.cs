/*
 * Marks the chosen Step as completed in BattleTutorialManager and succeeds in the same frame.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Marble-LD")]
public class SetTutorialStepCleared : MarbleLDAction
{
	public BBParameter<BattleTutorialManager.Actions> Step = new BBParameter<BattleTutorialManager.Actions>();

	protected override AEntityCommand.ActionResult OnExecuteAction()
	{
		SimpleSingleton<BattleTutorialManager>.GetInstance.SetActionCompleted(Step.value);
		return AEntityCommand.ActionResult.Success;
	}
}
