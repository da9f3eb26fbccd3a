/*
 * True while BattleTutorialManager reports the chosen Step as its current action; it is read again
 * on every check.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Marble-LD")]
public class IsInBattleTutorialStep : MarbleLDCondition
{
	public BBParameter<BattleTutorialManager.Actions> Step = new BBParameter<BattleTutorialManager.Actions>();

	protected override bool OnCheck()
	{
        return SimpleSingleton<BattleTutorialManager>.GetInstance.GetCurrentAction() == Step.value;
	}
}
