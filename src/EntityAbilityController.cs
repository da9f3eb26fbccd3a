using UnityEngine;

/// <summary>
/// What the fighter may do; status effects lock an ability while they run, and each lock is counted
/// so that two effects locking the same ability both have to end.
/// </summary>
public class EntityAbilityController : MonoBehaviour
{
	public enum Abilities
	{
		Act,
		Guard,
		Move,
		Attack,
		Dodge,
		Skill,
		CharacterSwitch,
		AutoTarget,
		BeTargeted
	}

	private readonly int[] locks = new int[System.Enum.GetValues(typeof(Abilities)).Length];

	public void Lock(Abilities ability)
	{
		locks[(int)ability]++;
	}

	public void Unlock(Abilities ability)
	{
		locks[(int)ability] = Mathf.Max(0, locks[(int)ability] - 1);
	}

	public bool Can(Abilities ability)
	{
		return locks[(int)ability] == 0;
	}

	public bool CanAct { get { return Can(Abilities.Act); } }
	public bool CanGuard { get { return Can(Abilities.Guard); } }
	public bool CanMove { get { return Can(Abilities.Move); } }
	public bool CanAttack { get { return Can(Abilities.Attack); } }
	public bool CanDodge { get { return Can(Abilities.Dodge); } }
	public bool CanSkill { get { return Can(Abilities.Skill); } }
	public bool CanSwitchCharacter { get { return Can(Abilities.CharacterSwitch); } }
}
