/*
 * Pushes the shared attack-preparation colour settings from BattleFXManager onto the entity's
 * ColorController at Damage priority and succeeds at once.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Marble")]
public class BlinkColor_AttackPreparation : MarbleAction
{
	protected override AEntityCommand.ActionResult OnExecuteAction()
	{
		Self.Entity.ColorController.PushColor(SimpleSingleton<BattleFXManager>.GetInstance.ColorInfos_AttackPreparation, EntityColorController.ColorPriorities.Damage);
		return AEntityCommand.ActionResult.Success;
	}
}
