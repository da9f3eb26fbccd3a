/*
 * Holds one gadget ID filter, where -1 means every gadget passes, and tracks whether the current
 * value has been applied. Copy clears that flag only when the ID differs.
 */
using UnityEngine;

using UnityEngine.UI;
using Models;

public class GadgetInventory_Filter
{
    public int GadgetID = -1;

    public void Clear()
    {
        GadgetID = -1;
    }

    public bool HasChange(GadgetInventory_Filter b)
    {
        if (GadgetID != b.GadgetID) return true;
        return false;
    }

    public void Copy(GadgetInventory_Filter b)
    {
        if (HasChange(b))
        {
            GadgetID = b.GadgetID;
            IsApplied = false;
        }
    }

    /// <summary>
    /// Starts false, so a new filter is applied on first use.
    /// </summary>
    public bool IsApplied { get; private set; }

    public void SetApplied()
    {
        IsApplied = true;
    }

    public bool FilterPredicate(UIGadgetEntry gadgetEntry)
    {
        if (GadgetID >= 0 && GadgetID != gadgetEntry.Gadget.gadget_id)
            return false;
        return true;
    }
}
