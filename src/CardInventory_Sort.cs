/*
 * Keeps the chosen sort key for card entries and supplies a comparer for it. SetSort and Copy
 * clear IsApplied only when the key changes, so the consumer re-sorts until it calls SetApplied.
 * Each key maps to one shared static comparer. The stat and date comparers order descending and
 * element orders ascending. Every comparer breaks ties through ComparerID, by character ID and
 * then by card ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
using Models;

public class CardInventory_Sort
{
    /// <summary>
    /// New instances start sorted by element, lowest element_id first.
    /// </summary>
    public const Sorts DefaultSort = Sorts.Element;
    public enum Sorts
    {
        /// <summary>
        /// None maps to ComparerID, the plain character-then-card ID order.
        /// </summary>
        None = -1,
        Level = 0,
        Rarity,
        HP,
        ATK,
        DEF,
        SP,
        LUCK,
        Date,
        Element
    }
    public Sorts CurrentSort { get; private set; }
    /// <summary>
    /// Starts false, so a fresh sort is treated as not yet applied.
    /// </summary>
    public bool IsApplied { get; private set; }

    public CardInventory_Sort()
    {
        CurrentSort = DefaultSort;
    }

    public void SetApplied()
    {
        IsApplied = true;
    }

    public bool HasChange(CardInventory_Sort b)
    {
        if (CurrentSort != b.CurrentSort)
            return true;

        return false;
    }

    public void Copy(CardInventory_Sort b)
    {
        if (HasChange(b))
        {
            CurrentSort = b.CurrentSort;
            IsApplied = false;
        }
    }

    public void SetSort(Sorts sort)
    {
        if (CurrentSort != sort)
        {
            CurrentSort = sort;
            IsApplied = false;
        }
    }

    /// <summary>
    /// Looks the key up in SortDics and falls back to ComparerID when it is missing. Every enum
    /// member is in the table, so the fallback only matters for integers cast to Sorts outside the
    /// enum.
    /// </summary>
    public IComparer<UICardEntry> GetComparison()
    {
        Comparer<UICardEntry> ret;
        bool hasValue = SortDics.TryGetValue(CurrentSort, out ret);
        if (!hasValue)
            ret = defaultComparer;
        return ret;
    }

    /// <summary>
    /// The comparers keep no fields, so one instance per key is reused by every sort.
    /// </summary>
    private static readonly Dictionary<Sorts, Comparer<UICardEntry>> SortDics = new Dictionary<Sorts, Comparer<UICardEntry>> {
            { Sorts.None, new ComparerID() },
            { Sorts.Level, new ComparerLevel() },
            { Sorts.Rarity, new ComparerRarity() },
            { Sorts.HP, new ComparerHP() },
            { Sorts.ATK, new ComparerATK() },
            { Sorts.DEF, new ComparerDEF() },
            { Sorts.SP, new ComparerSP() },
            { Sorts.LUCK, new ComparerLUCK() },
            { Sorts.Date, new ComparerDATE() },
            { Sorts.Element, new ComparerELEMENT() }
        };

    private static Comparer<UICardEntry> defaultComparer = new ComparerID();

    /// <summary>
    /// Orders by character_id ascending, then by card_id ascending. The subclasses call it as a
    /// tie-break, so cards with equal primary values still get a fixed order.
    /// </summary>
    public class ComparerID : Comparer<UICardEntry>
    {
        public override int Compare(UICardEntry x, UICardEntry y)
        {
            if (x.Card.Card.character_id == y.Card.Card.character_id)
            {
                return x.Card.card_id.CompareTo(y.Card.card_id);
            }

            return x.Card.Card.character_id.CompareTo(y.Card.Card.character_id);
        }
    }

    public class ComparerLevel : ComparerID
    {
        public override int Compare(UICardEntry x, UICardEntry y)
        {

            if (x.Card.level == y.Card.level)
            {
                return base.Compare(x, y);
            }

            // The arguments are swapped so higher levels come first. With x at level 10 and y at
            // level 3, the call is 3.CompareTo(10), which is negative, so x sorts ahead.
            return y.Card.level.CompareTo(x.Card.level);
        }
    }

    public class ComparerRarity : ComparerID
    {
        public override int Compare(UICardEntry x, UICardEntry y)
        {
            if (x.Card.Card.rarity_id == y.Card.Card.rarity_id)
            {
                return base.Compare(x, y);
            }

            // Higher rarity_id comes first, using the same swapped-argument descending order.
            return y.Card.Card.rarity_id.CompareTo(x.Card.Card.rarity_id);
        }
    }

    public class ComparerHP : ComparerID
    {
        public override int Compare(UICardEntry x, UICardEntry y)
        {
            if (x.Card.hp == y.Card.hp)
            {
                return base.Compare(x, y);
            }

            // The HP, ATK, DEF, SP and LUCK comparers all sort the highest stat first in this
            // swapped-argument way.
            return y.Card.hp.CompareTo(x.Card.hp);
        }
    }

    public class ComparerATK : ComparerID
    {
        public override int Compare(UICardEntry x, UICardEntry y)
        {
            if (x.Card.atk == y.Card.atk)
            {
                return base.Compare(x, y);
            }

            return y.Card.atk.CompareTo(x.Card.atk);
        }
    }

    public class ComparerDEF : ComparerID
    {
        public override int Compare(UICardEntry x, UICardEntry y)
        {
            if (x.Card.def == y.Card.def)
            {
                return base.Compare(x, y);
            }

            return y.Card.def.CompareTo(x.Card.def);
        }
    }

    public class ComparerSP : ComparerID
    {
        public override int Compare(UICardEntry x, UICardEntry y)
        {

            if (x.Card.sp == y.Card.sp)
            {
                return base.Compare(x, y);
            }

            return y.Card.sp.CompareTo(x.Card.sp);
        }
    }

    public class ComparerLUCK : ComparerID
    {
        public override int Compare(UICardEntry x, UICardEntry y)
        {

            if (x.Card.luck == y.Card.luck)
            {
                return base.Compare(x, y);
            }

            return y.Card.luck.CompareTo(x.Card.luck);
        }
    }

    public class ComparerDATE : ComparerID
    {
        public override int Compare(UICardEntry x, UICardEntry y)
        {

            if (x.Card.created_at == y.Card.created_at)
            {
                return base.Compare(x, y);
            }

            // The newest created_at comes first.
            return y.Card.created_at.CompareTo(x.Card.created_at);
        }
    }


    public class ComparerELEMENT : ComparerID
    {
        public override int Compare(UICardEntry x, UICardEntry y)
        {
            if (x.Card.element_id == y.Card.element_id)
            {
                return base.Compare(x, y);
            }

            // Unlike the other comparers, element is not swapped, so the lowest element_id comes
            // first.
            return x.Card.element_id.CompareTo(y.Card.element_id);
        }
    }
}
