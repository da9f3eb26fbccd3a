/*
 * True while TutorialManager's CurrentStep equals the chosen Step, read again on every check.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Marble-LD")]
public class IsInTutorialStep : MarbleLDCondition
{
	public BBParameter<TutorialManager.TutorialSteps> Step = new BBParameter<TutorialManager.TutorialSteps>();

	protected override bool OnCheck()
	{
		return Step.value == SimpleSingleton<TutorialManager>.GetInstance.CurrentStep;
	}
}
