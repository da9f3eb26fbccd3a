/*
 * Confirmation only runs the base cache's step and adds nothing of its own.
 */
using UnityEngine;

using UnityEngine.UI;
using Models;

public class FriendSortCache : ACardSortCache
{
    public override void ReadyToConfirm()
    {
        base.ReadyToConfirm();
    }
}
