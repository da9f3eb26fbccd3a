// Stand-in for Unity's Bounds: an axis-aligned box (collider extents for Physics.Raycast).
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Bounds
	{
		public Vector3 center;
		/// <summary>
		/// This is half the size, held privately, while Unity's Bounds exposes it as the public
		/// extents property, which this stub lacks.
		/// </summary>
		Vector3 extentsValue;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; extentsValue = size * 0.5f; }

		public Vector3 size { get { return extentsValue * 2f; } set { extentsValue = value * 0.5f; } }
		public Vector3 min { get { return center - extentsValue; } }
		public Vector3 max { get { return center + extentsValue; } }

		public bool Contains(Vector3 point)
		{
			return point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y && point.z >= min.z && point.z <= max.z;
		}

		// Slab test: the distance along the ray where it enters the box (0 when it starts inside).
		public bool IntersectRay(Ray ray, out float distance)
		{
			float near = 0f, far = float.PositiveInfinity;
			Vector3 origin = ray.origin, direction = ray.direction, low = min, high = max;
			for (int axis = 0; axis < 3; axis++)
			{
				float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
				float d = axis == 0 ? direction.x : axis == 1 ? direction.y : direction.z;
				float lo = axis == 0 ? low.x : axis == 1 ? low.y : low.z;
				float hi = axis == 0 ? high.x : axis == 1 ? high.y : high.z;
				if (Math.Abs(d) < 1e-8f)
				{
					if (o < lo || o > hi) { distance = 0f; return false; }
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far) { distance = 0f; return false; }
			}
			distance = near;
			return true;
		}
	}
}
