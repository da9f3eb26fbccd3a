/*
 * Kill marks the fighter dead once, sends the death over the network, plays the death state and
 * raises OnDeath. OnUnspawn follows after UnspawnDelay, or at once when the object is inactive,
 * because Unity cannot start a coroutine there. Revive clears the flag and cancels a pending
 * unspawn.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Death: the fighter falls at once (OnDeath) and leaves the field once its death pose has played
/// (OnUnspawn).
/// </summary>
public class EntityDeathController : MonoBehaviour
{
	public const string DeadState = "Dead";

	public float UnspawnDelay = 1.5f;

	public bool IsDead { get; private set; }

	public event Action OnDeath;
	public event Action OnUnspawn;

	private EntityController entity;

	void Awake()
	{
		entity = GetComponent<EntityController>();
	}

	public void Kill(bool isSmash, Vector3 smashDirection)
	{
		// Repeat calls return here, so each death sends and raises its events only once.
		if (IsDead)
		{
			return;
		}
		IsDead = true;
		entity.NetworkController.SendAction_Death(isSmash, smashDirection);
		entity.AnimationController.Play(DeadState);
		if (OnDeath != null)
		{
			OnDeath();
		}
		if (gameObject.activeInHierarchy)
		{
			StartCoroutine(Unspawn_IE());
		}
		else
		{
			Unspawn();
		}
	}

	private IEnumerator Unspawn_IE()
	{
		yield return new WaitForSeconds(UnspawnDelay);
		Unspawn();
	}

	private void Unspawn()
	{
		if (OnUnspawn != null)
		{
			OnUnspawn();
		}
	}

	public void Revive()
	{
		IsDead = false;
		StopAllCoroutines();
	}
}
