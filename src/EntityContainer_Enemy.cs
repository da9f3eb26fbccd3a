using UnityEngine;

/// <summary>
/// Marks an enemy container; essential enemies are the ones a map needs beaten.
/// </summary>
[RequireComponent(typeof(EntityContainer))]
public class EntityContainer_Enemy : MonoBehaviour
{
	public bool IsEssential { get; private set; }

	public void SetEssential(bool isEssential)
	{
		IsEssential = isEssential;
	}
}
