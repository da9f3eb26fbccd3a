using UnityEngine;

public static class MathHelper
{
	/// <summary>
	/// Clamps the vector's length into [min, max]; a zero vector stays zero.
	/// </summary>
	public static void VecClamp(ref Vector3 vector, float min, float max)
	{
		float length = vector.magnitude;
		if (length > 0f)
		{
			vector = vector * (Mathf.Clamp(length, min, max) / length);
		}
	}

	public static Vector3 VecRotateAroundWorldYAxis(Vector3 vector, float angle)
	{
		return Quaternion.AngleAxis(angle, Vector3.up) * vector;
	}
}
