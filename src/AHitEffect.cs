/*
 * Base for per-target hit effects: the list overload of OnHitContact fans out through the virtual
 * single-target overload, which drops nulls before calling the subclass's OnTargetContact.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class AHitEffect : MonoBehaviour {
	
	protected virtual void OnInitialize(){}
	
    public void Initialize()
    {
        OnInitialize();
    }

    public virtual void OnHitProcess(EntityController attacker, List<EntityController> targets)
    {

    }

    public virtual void OnHitContact(EntityController attacker, EntityController target)
    {
		if(target != null)
		{
        	OnTargetContact(attacker,target);
		}
    }

	public virtual void OnHitContact(EntityController attacker, List<EntityController> targets)
    {
		if(targets != null)
		{
			// A null list does nothing; calling through the virtual overload keeps subclass
			// overrides of it in effect.
			for(int i=0;i<targets.Count;i++)
			{
				OnHitContact(attacker,targets[i]);
			}
		}
    }
	
	protected abstract void OnTargetContact(EntityController attacker, EntityController target);
}
