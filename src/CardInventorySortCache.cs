/*
 * Once the base confirmation step runs, copies TempCardSort and TempCardFilter into the card entry
 * container's shared CardSort and CardFilter.
 */
using UnityEngine;

using UnityEngine.UI;
using Models;

public class CardInventorySortCache : ACardSortCache
{
    public override void ReadyToConfirm()
    {
        base.ReadyToConfirm();

        MainUI_CardEntryContainer.CardSort.Copy(TempCardSort);
        MainUI_CardEntryContainer.CardFilter.Copy(TempCardFilter);
    }
}
