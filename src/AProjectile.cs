using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A shot of an Attack_Projectile: it leaves the attacker's bone, flies to its target at Speed and
/// applies the attack's effects on arrival, if the target is still there to be hit.
/// </summary>
public abstract class AProjectile : MonoBehaviour
{
	public float Speed = 10f;

	public void LaunchProjectile(Attack_Projectile attack, EntityController from, EntityController target)
	{
		Transform start = from != null ? from.LocalTransform : attack.transform;
		if (from != null && from.ModelLoader.ModelInfos != null && from.ModelLoader.ModelInfos.ModelBoneAttacher != null)
		{
			Transform bone = from.ModelLoader.ModelInfos.ModelBoneAttacher.GetTransformForBone(attack.BoneFROM);
			if (bone != null)
			{
				start = bone;
			}
		}
		// Detached so that it flies on when the attack's object is put away.
		transform.SetParent(null, true);
		transform.position = start.position;
		gameObject.SetActive(true);
		StartCoroutine(Fly_IE(attack, target));
	}

	private IEnumerator Fly_IE(Attack_Projectile attack, EntityController target)
	{
		while (target != null && target.IsValid())
		{
			Vector3 toTarget = target.LocalTransform.position - transform.position;
			float step = Speed * Time.deltaTime;
			if (toTarget.magnitude <= step)
			{
				transform.position = target.LocalTransform.position;
				attack.DoProjectileEffects(new List<EntityController> { target });
				break;
			}
			transform.position += toTarget.normalized * step;
			transform.forward = toTarget;
			yield return null;
		}
		gameObject.SetActive(false);
	}
}
