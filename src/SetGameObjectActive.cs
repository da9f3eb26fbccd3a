/*
 * Sets the chosen GameObject active or inactive according to Active and succeeds; with no
 * GameObject set it just succeeds.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Marble-LD")]
public class SetGameObjectActive : MarbleLDAction
{
	public BBParameter<GameObject> GameObject = new BBParameter<GameObject>();
	public BBParameter<bool> Active = new BBParameter<bool>();

	protected override AEntityCommand.ActionResult OnExecuteAction()
	{
		if (!GameObject.isNull)
		{
			GameObject.value.SetActive(Active.value);
		}
		return AEntityCommand.ActionResult.Success;
	}
}
