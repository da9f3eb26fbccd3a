// Stand-in for Unity's Collider, Rigidbody, RaycastHit and Physics.Raycast: rays hit the boxes of the enabled colliders on active objects.
using System;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
	}

	public class Collider : Component
	{
		[SerializeField] private bool m_Enabled = true;

		// Stand-in: the box of this collider, its centre relative to the transform's position.
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public Bounds bounds
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				return new Bounds(transform.position + center, new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), Math.Abs(size.z * scale.z)));
			}
		}

		public Rigidbody attachedRigidbody
		{
			get { return GetComponentInParent<Rigidbody>(); }
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }

		public Rigidbody rigidbody
		{
			get { return collider != null ? collider.attachedRigidbody : null; }
		}

		// The rigidbody's transform when the collider has one, as Unity reports it.
		public Transform transform
		{
			get
			{
				Rigidbody body = rigidbody;
				return body != null ? body.transform : collider != null ? collider.transform : null;
			}
		}
	}

	public static class Physics
	{
		// Nearest hit first; a collider that holds the ray's origin is not hit.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
		{
			hitInfo = new RaycastHit();
			bool hasHit = false;
			foreach (Collider collider in Object.FindObjectsOfType<Collider>())
			{
				Bounds box = collider.bounds;
				float distance;
				if (!collider.enabled || box.Contains(ray.origin) || !box.IntersectRay(ray, out distance) || distance > maxDistance)
				{
					continue;
				}
				if (!hasHit || distance < hitInfo.distance)
				{
					hitInfo = new RaycastHit { collider = collider, point = ray.GetPoint(distance), distance = distance };
					hasHit = true;
				}
			}
			return hasHit;
		}
	}
}
