/*
 * True when the Self container's Faction equals the chosen faction.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Marble")]
public class IsFaction : MarbleCondition
{
	public BBParameter<AEntityContainer.Factions> Faction;

	protected override bool OnCheck ()
	{
		return Self.Faction == Faction.value;
	}
}
