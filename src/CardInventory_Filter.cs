/*
 * Holds card filter criteria (a card ID, a character ID, and element and type bit masks), compares
 * and copies them, and tests card entries against them. Copy clears IsApplied only when a value
 * differs, so a consumer can skip refiltering until SetApplied marks the current criteria as used.
 */
using UnityEngine;

using UnityEngine.UI;
using Models;

public class CardInventory_Filter
{
    /// <summary>
    /// A value of -1 means no restriction, because FilterPredicate only checks IDs that are zero or
    /// more.
    /// </summary>
    public int CardID = -1;
    public int CharacterID = -1;
    /// <summary>
    /// int.MaxValue means every element passes. Otherwise, bit n admits element_id n; for example,
    /// mask 5 admits ids 0 and 2.
    /// </summary>
    public int elementFilter = int.MaxValue;
    public int typeFilter = int.MaxValue;

    public void Clear()
    {
        CardID = -1;
        CharacterID = -1;
        elementFilter = int.MaxValue;
        typeFilter = int.MaxValue;
    }

    public bool HasChange(CardInventory_Filter b)
    {
        if (CardID != b.CardID) return true;
        if (CharacterID != b.CharacterID) return true;
        if (elementFilter != b.elementFilter) return true;
        if (typeFilter != b.typeFilter) return true;
        return false;
    }

    public void Copy(CardInventory_Filter b)
    {
        if (HasChange(b))
        {
            CardID = b.CardID;
            CharacterID = b.CharacterID;
            elementFilter = b.elementFilter;
            typeFilter = b.typeFilter;
            IsApplied = false;
        }
    }

    /// <summary>
    /// Starts false, so a new filter counts as not yet applied.
    /// </summary>
    public bool IsApplied { get; private set; }

    public void SetApplied()
    {
        IsApplied = true;
    }

    public bool FilterPredicate(UICardEntry cardEntry)
    {
        if (CardID >= 0 && CardID != cardEntry.Card.card_id)
            return false;
        if (CharacterID >= 0 && CharacterID != cardEntry.Card.Card.character_id)
            return false;
        // Shifting 1 by type_id selects that type's bit, so a mask of 6 admits type ids 1 and 2.
        if (typeFilter != int.MaxValue && ((typeFilter & (1 << cardEntry.Card.Card.type_id)) <= 0))
            return false;
        if (elementFilter != int.MaxValue && ((elementFilter & (1 << cardEntry.Card.element_id)) <= 0))
            return false;
        return true;
    }
}
