using UnityEngine;

/// <summary>
/// Chooses who gives the fighter its orders: the player, its AI, or nobody; only the chosen input
/// component is enabled.
/// </summary>
[RequireComponent(typeof(EntityCommandController))]
public class EntityContainer_Input : MonoBehaviour
{
	public enum InputTypes
	{
		None,
		Player,
		AI
	}

	public AEntityInput PlayerInput;
	public AEntityInput AIInput;

	public AEntityInput Input { get; private set; }

	public void SetAsInputType(InputTypes inputType)
	{
		AEntityInput chosen = inputType == InputTypes.Player ? PlayerInput : inputType == InputTypes.AI ? AIInput : null;
		foreach (AEntityInput input in GetComponents<AEntityInput>())
		{
			if (input != chosen)
			{
				input.enabled = false;
			}
		}
		Input = chosen;
		if (chosen != null)
		{
			chosen.enabled = true;
			// An input that was already on gets the orders back from the one just switched off.
			chosen.CommandController.SetInput(chosen);
		}
	}

	public void SetAsNone()
	{
		SetAsInputType(InputTypes.None);
	}

	public void SetAsAI()
	{
		SetAsInputType(InputTypes.AI);
	}
}
