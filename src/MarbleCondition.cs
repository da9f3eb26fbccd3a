using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

/// <summary>
/// Base for entity conditions, giving them the same Self container that MarbleAction reads from the
/// blackboard.
/// </summary>
public abstract class MarbleCondition : ConditionTask
{
	public const string CategoryName = "Marble";

	public AEntityContainer Self
	{
		get
		{
			return blackboard.GetValue<AEntityContainer>(MarbleAction.SelfName);
		}
	}
}
