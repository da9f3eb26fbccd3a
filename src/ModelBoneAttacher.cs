using UnityEngine;

/// <summary>
/// Finds the model's bones by name; a model without the bone gives null.
/// </summary>
public class ModelBoneAttacher : MonoBehaviour
{
	public enum Bones
	{
		Root,
		Pelvis
	}

	public Transform GetTransformForBone(Bones bone)
	{
		return Find(transform, bone.ToString());
	}

	private static Transform Find(Transform parent, string boneName)
	{
		foreach (Transform child in parent)
		{
			Transform found = child.name == boneName ? child : Find(child, boneName);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
}
