/*
 * Fires pooled projectiles in volleys at a snapshot of the targets, one projectile per target per
 * volley, optionally spaced by a delay. A coroutine runs the volleys, and the count kept by
 * Activate and Deactivate holds the GameObject active until every running sequence ends. Cancel
 * zeroes the volley bound the loop checks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Attack_Projectile : AAttack {

	public AProjectile ProjectilePrefab;
	public int ProjectilePerAttack = 1;
	public ModelBoneAttacher.Bones BoneFROM;
	public float DelayBetweenProjectile = 0f;
	private WaitForSeconds WaitBetweenProjectile;
	private int CurrProjectilePerAttack = 0;
	
	private PoolSystem<AProjectile> ProjectilePool = new PoolSystem<AProjectile>();
	
	private int activateCount = 0;


	protected override void Awake ()
	{
		base.Awake ();
		ProjectilePool.GeneratePoolFromPrefab(ProjectilePrefab, ProjectilePerAttack, this.transform);
		
		// Built once here, so the wait length is the DelayBetweenProjectile value at Awake.
		WaitBetweenProjectile = new WaitForSeconds(DelayBetweenProjectile);
	}

	public override void DoAttack (EntityController from, List<EntityController> targets)
	{
		// Activated first because Unity cannot start a coroutine on an inactive GameObject.
		this.gameObject.SetActive(true);
		StartCoroutine(DoAttack_IE(from,targets));
	}
	
	IEnumerator DoAttack_IE(EntityController from, List<EntityController> inTargets)
	{
		Activate();
		
		CurrProjectilePerAttack = ProjectilePerAttack;
		// Each volley fires at its own copy of the targets, so neither the caller's list nor a later
		// volley changes them while waves are still firing.
		List<EntityController> currentTargets = new List<EntityController>(inTargets);
		
		int currentCount = 0;
		// Example: 3 projectiles per attack and 2 targets give 3 volleys of 2 launches; Cancel
		// sets the bound to 0, ending the loop at the next check.
		while(currentCount < CurrProjectilePerAttack)
		{	
			for(int i=0;i<currentTargets.Count;i++)
			{
				AProjectile newProj = ProjectilePool.Get();
				if(newProj != null)
				{
					newProj.LaunchProjectile(this,from,currentTargets[i]);
				}
			}
			
			if(DelayBetweenProjectile > 0f)
			{
				yield return WaitBetweenProjectile;
			}

			// Checked after the delay, so a dead attacker fires no further volleys.
			if(from != null && from.DeathController != null && from.DeathController.IsDead)
			{
				break;
			}
			
			currentCount++;
		}
		
		Deactivate();
		
		yield break;
	}

	public void DoProjectileEffects(List<EntityController> targets)
	{
        DoEffects(targets);
    }
	
	public override void Cancel ()
	{
		base.Cancel ();
		CurrProjectilePerAttack = 0;
	}
	
	public void Activate()
	{
		activateCount++;
		
		this.gameObject.SetActive(true);
	}
	
	public void Deactivate()
	{
		activateCount--;
		
		if(activateCount <= 0)
		{
			activateCount = 0;
			this.gameObject.SetActive(false);
		}
	}
}
