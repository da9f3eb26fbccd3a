/*
 * Each frame keeps a target that is still targetable, otherwise scans every fighter in the scene
 * for the closest targetable one; OnChangeTarget fires only when the choice differs from the
 * current Target.
 */
using System;
using UnityEngine;

/// <summary>
/// Auto targeting: the closest fighter of the other side within TargetRange that may be targeted.
/// </summary>
public class EntityTargetController : MonoBehaviour
{
	public float TargetRange = 15f;

	public EntityController Target { get; private set; }

	public AEntityContainer TargetContainer
	{
		get { return Target != null ? Target.Container : null; }
	}

	public event Action OnChangeTarget;

	private EntityController entity;

	void Awake()
	{
		entity = GetComponent<EntityController>();
	}

	void Update()
	{
		DoTargetUpdate(false);
	}

	/// <summary>
	/// Keeps a target that is still valid unless forced to look again.
	/// </summary>
	public void DoTargetUpdate(bool force)
	{
		if (!force && IsTargetable(Target))
		{
			return;
		}
		EntityController closest = null;
		// Without AutoTarget, closest stays null, so a lost target is cleared rather than
		// replaced.
		if (entity.AbilityController.Can(EntityAbilityController.Abilities.AutoTarget))
		{
			foreach (EntityController other in FindObjectsOfType<EntityController>())
			{
				if (IsTargetable(other) && (closest == null || Distance(other) < Distance(closest)))
				{
					closest = other;
				}
			}
		}
		if (closest != Target)
		{
			Target = closest;
			if (OnChangeTarget != null)
			{
				OnChangeTarget();
			}
		}
	}

	private float Distance(EntityController other)
	{
		return (other.LocalTransform.position - entity.LocalTransform.position).magnitude;
	}

	private bool IsTargetable(EntityController other)
	{
		// Both fighters need a container because the side is read from it; a fighter with none is
		// never targeted, and nothing is targeted while this fighter has none.
		return other != null && other != entity && other.IsValid() && other.Container != null && entity.Container != null
			&& other.Container.Faction != entity.Container.Faction && Distance(other) <= TargetRange
			&& other.AbilityController.Can(EntityAbilityController.Abilities.BeTargeted);
	}
}
