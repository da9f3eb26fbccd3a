/*
 * Extends a load operation so it reports done only after the base load finishes and SetInitialized
 * is called.
 */
using UnityEngine;

public class EntityLoadOperationEx : EntityLoadOperation
{
	private bool isInitialized;

	public EntityLoadOperationEx(EntityContainer container) : base(container)
	{
	}

	public void SetInitialized()
	{
		isInitialized = true;
	}

	public override bool IsDone()
	{
		return base.IsDone() && isInitialized;
	}
}
