/*
 * Keeps the chosen gadget sort, and whether the list has already been sorted by it, and returns a
 * shared comparer for that sort. Level and rarity order from high to low and fall back to the id
 * comparer, which orders by gadget_id ascending and then by user id.
 */
using System.Collections.Generic;

/// <summary>
/// The gadget inventory's sort, in the card sort's style: every comparer breaks ties with the id
/// order, so the sorted list has one order for BinarySearch.
/// </summary>
public class GadgetInventory_Sort
{
    public const Sorts DefaultSort = Sorts.Rarity;
    public enum Sorts
    {
        None = -1,
        Level = 0,
        Rarity
    }
    public Sorts CurrentSort { get; private set; }
    public bool IsApplied { get; private set; }

    public GadgetInventory_Sort()
    {
        CurrentSort = DefaultSort;
    }

    public void SetApplied()
    {
        IsApplied = true;
    }

    /// <summary>
    /// Choosing the sort already in use keeps IsApplied as it is; a new sort clears it until
    /// SetApplied is called.
    /// </summary>
    public void SetSort(Sorts sort)
    {
        if (CurrentSort != sort)
        {
            CurrentSort = sort;
            IsApplied = false;
        }
    }

    public IComparer<UIGadgetEntry> GetComparison()
    {
        Comparer<UIGadgetEntry> ret;
        // A sort with no entry in the table falls back to the id order.
        if (!SortDics.TryGetValue(CurrentSort, out ret))
            ret = SortDics[Sorts.None];
        return ret;
    }

    /// <summary>
    /// The comparers hold no state, so one static instance per sort is shared by every instance of
    /// this class.
    /// </summary>
    private static readonly Dictionary<Sorts, Comparer<UIGadgetEntry>> SortDics = new Dictionary<Sorts, Comparer<UIGadgetEntry>> {
            { Sorts.None, new ComparerID() },
            { Sorts.Level, new ComparerLevel() },
            { Sorts.Rarity, new ComparerRarity() }
        };

    /// <summary>
    /// By gadget_id, then by the user's gadget id.
    /// </summary>
    public class ComparerID : Comparer<UIGadgetEntry>
    {
        public override int Compare(UIGadgetEntry x, UIGadgetEntry y)
        {
            if (x.Gadget.gadget_id == y.Gadget.gadget_id)
            {
                return x.Gadget.id.CompareTo(y.Gadget.id);
            }

            return x.Gadget.gadget_id.CompareTo(y.Gadget.gadget_id);
        }
    }

    public class ComparerLevel : ComparerID
    {
        public override int Compare(UIGadgetEntry x, UIGadgetEntry y)
        {
            if (x.Gadget.level == y.Gadget.level)
            {
                return base.Compare(x, y);
            }

            // Comparing y to x puts high levels first: for levels 5 and 3, 3.CompareTo(5) is -1,
            // so 5 sorts first.
            return y.Gadget.level.CompareTo(x.Gadget.level);
        }
    }

    public class ComparerRarity : ComparerID
    {
        public override int Compare(UIGadgetEntry x, UIGadgetEntry y)
        {
            if (x.Gadget.Gadget.rarity_id == y.Gadget.Gadget.rarity_id)
            {
                return base.Compare(x, y);
            }

            // Rarity is read one level deeper, on Gadget.Gadget, and it also puts high values
            // first.
            return y.Gadget.Gadget.rarity_id.CompareTo(x.Gadget.Gadget.rarity_id);
        }
    }
}
