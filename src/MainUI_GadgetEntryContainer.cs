/*
 * Builds one pooled UI entry per user gadget, plus one separate remove entry, and serves them
 * filtered and sorted by the static GadgetFilter and GadgetSort. Awake sizes the pool and starts a
 * coroutine that adds entries across several frames while holding a loading lock. Each added entry
 * that passes the filter is inserted into the sorted list at its place by binary search. Filter or
 * sort changes are applied lazily, the next time the sorted list is requested. The static helpers
 * forward add, remove and refresh calls only when an instance exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Models;
using UnityEngine.UI;

public class MainUI_GadgetEntryContainer : SimpleSingleton<MainUI_GadgetEntryContainer>
{
    public UIGadgetEntry GadgetEntryPrefab;
    public UIGadgetEntry RemoveGadgetEntryPrefab;
    public Transform Holder;
    public UIGadgetEntry RemoveGadgetEntry { get; private set; }
    private PoolSystem<UIGadgetEntry> GadgetEntryPool = new PoolSystem<UIGadgetEntry>();
    /// <summary>
    /// Maps each user gadget to its entry, so adding the same gadget twice does nothing, and
    /// removal and refresh can find the entry.
    /// </summary>
    private Dictionary<Models.UserGadget, UIGadgetEntry> Gadgets = new Dictionary<Models.UserGadget, UIGadgetEntry>();
    private List<UIGadgetEntry> GadgetEntries = new List<UIGadgetEntry>();
    /// <summary>
    /// Holds the entries that pass the filter, in comparer order. ApplyFilterAndSort may replace
    /// this list with a new one.
    /// </summary>
    private List<UIGadgetEntry> SortedGadgetEntries = new List<UIGadgetEntry>();
    public static GadgetInventory_Filter GadgetFilter = new GadgetInventory_Filter();
    public static GadgetInventory_Sort GadgetSort = new GadgetInventory_Sort();
    /// <summary>
    /// With a limit of 25, a list of 60 gadgets yields before items 0, 25 and 50, which spreads
    /// creation over three frames.
    /// </summary>
    private const int MaxInstantiatePerFrame = 25;

    protected override void Awake()
    {
        // GadgetFilter is static and shared, so criteria left from earlier use are cleared here.
        GadgetFilter.Clear();
        // The pool is sized from the user's gadget inventory size.
        GadgetEntryPool.GeneratePoolFromPrefab(GadgetEntryPrefab, MonoSingleton<WebModelData>.GetInstance.UserInfos.GetGadgetInventorySize(), Holder);
        GameObject RemoveGadgetEntryGO = GameObject.Instantiate(RemoveGadgetEntryPrefab.gameObject, Holder, false);
        RemoveGadgetEntryGO.GetComponent<RectTransform>().Stretch();
        RemoveGadgetEntry = RemoveGadgetEntryGO.GetComponent<UIGadgetEntry>();

        StartCoroutine(GenerateEntries());
    }

    private IEnumerator GenerateEntries()
    {
        // The lock is held while the coroutine adds gadgets and is released after the loop.
        MonoSingleton<WorldManager>.GetInstance.AddLoadingLock(this);

        if (MonoSingleton<WebModelData>.GetInstance.UserInfos.gadget != null)
        {
            for (int i = 0; i < MonoSingleton<WebModelData>.GetInstance.UserInfos.gadget.Count; ++i)
            {
                // The check is also true for item 0, so the first entry is added a frame after the
                // coroutine starts.
                if (i % MaxInstantiatePerFrame == 0)
                    yield return null;

                AddEntry(MonoSingleton<WebModelData>.GetInstance.UserInfos.gadget[i]);
            }
        }

        MonoSingleton<WorldManager>.GetInstance.ReleaseLoadingLock(this);
    }

    public UIGadgetEntry GenerateNewEntry(Models.UserGadget userGadget)
    {
        UIGadgetEntry entry = GadgetEntryPool.Get();
        entry.Initialize(userGadget);
        entry.SetInteractive(true);
        entry.gameObject.SetActive(true);
        return entry;
    }

    void AddEntry(Models.UserGadget userGadget)
    {
        UIGadgetEntry entry = null;
        if (!Gadgets.TryGetValue(userGadget, out entry))
        {
            entry = GenerateNewEntry(userGadget);
            Gadgets.Add(userGadget, entry);
            GadgetEntries.Add(entry);

            // Entries that fail the filter are still kept in Gadgets and GadgetEntries but stay
            // out of the sorted list.
            if (MainUI_GadgetEntryContainer.GadgetFilter.FilterPredicate(entry))
            {
                int index = SortedGadgetEntries.BinarySearch(entry, MainUI_GadgetEntryContainer.GadgetSort.GetComparison());
                // BinarySearch returns the bitwise complement of the insertion point when no equal
                // item exists, so ~index recovers that point and the insert keeps the list in
                // comparer order.
                if (index < 0)
                    index = ~index;

                SortedGadgetEntries.Insert(index, entry);
            }
        }
    }

    void RemoveEntry(Models.UserGadget userGadget)
    {
        UIGadgetEntry entry = null;
        if (Gadgets.TryGetValue(userGadget, out entry))
        {
            // The object is deactivated and the entry is dropped from the map and from both lists.
            entry.gameObject.SetActive(false);
            Gadgets.Remove(userGadget);
            GadgetEntries.Remove(entry);
            SortedGadgetEntries.Remove(entry);
        }
    }

    public bool HasFilterOrSortChanges()
    {
        // True when either the filter or the sort has changed since it was last applied.
        return !GadgetFilter.IsApplied || !GadgetSort.IsApplied;
    }

    public void ApplyFilterAndSort()
    {
        // A filter change rebuilds the sorted list from all entries and sorts it, and that counts
        // as applying the sort, so the second block then does nothing.
        if (!GadgetFilter.IsApplied)
        {
            // Moves every entry back under Holder before the filtered set is rebuilt.
            GetEntries().ForEach(x => {
                HideEntry(x);
            });

            // FindAll returns a new list that keeps GadgetEntries order, so the list is sorted
            // right after.
            SortedGadgetEntries = GetEntries().FindAll(GadgetFilter.FilterPredicate);
            GadgetFilter.SetApplied();
            SortedGadgetEntries.Sort(GadgetSort.GetComparison());
            GadgetSort.SetApplied();
        }
        if (!GadgetSort.IsApplied)
        {
            SortedGadgetEntries.Sort(GadgetSort.GetComparison());
            GadgetSort.SetApplied();
        }
    }

    public List<UIGadgetEntry> GetEntries()
    {
        return GadgetEntries;
    }

    /// <summary>
    /// Any pending filter or sort is applied first. Callers receive the internal list itself.
    /// </summary>
    public List<UIGadgetEntry> GetFilteredSortedEntries()
    {
        ApplyFilterAndSort();
        return SortedGadgetEntries;
    }

    public void HideEntry(UIGadgetEntry entry)
    {
        // Hiding only reparents the entry under Holder and does not deactivate it.
        entry.transform.SetParent(Holder);
    }

    /// <summary>
    /// Hides the entries a list showed and shows the filtered and sorted ones in the holder, in order.
    /// </summary>
    public List<UIGadgetEntry> ShowEntries(List<UIGadgetEntry> shown, Transform holder)
    {
        // Pass the list returned by the previous call, so the entries it showed go back under
        // Holder first.
        shown.ForEach(HideEntry);
        // A copy is made, so the returned list is separate from the container's sorted list.
        shown = new List<UIGadgetEntry>(GetFilteredSortedEntries());
        // Each SetParent appends the entry as the last child, so sibling order follows the sorted
        // order. Passing false keeps the entry's local transform values.
        shown.ForEach(x => x.transform.SetParent(holder, false));
        return shown;
    }

    private void RefreshEntry(Models.UserGadget userGadget)
    {
        UIGadgetEntry entry = null;
        if (Gadgets.TryGetValue(userGadget, out entry))
        {
            entry.Refresh();
        }
    }

    public static void AddUserGadget(Models.UserGadget userGadget)
    {
        // These static helpers do nothing when no container instance exists.
        if (MainUI_GadgetEntryContainer.HasInstance())
            MainUI_GadgetEntryContainer.GetInstance.AddEntry(userGadget);
    }

    public static void RemoveUserGadget(Models.UserGadget userGadget)
    {
        if (MainUI_GadgetEntryContainer.HasInstance())
            MainUI_GadgetEntryContainer.GetInstance.RemoveEntry(userGadget);
    }

    public static void RefreshGadgetEntryForUserGadget(Models.UserGadget userGadget)
    {
        if (MainUI_GadgetEntryContainer.HasInstance())
            MainUI_GadgetEntryContainer.GetInstance.RefreshEntry(userGadget);
    }
}
