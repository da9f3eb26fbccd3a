using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One picker of the debug map test screen. Each choice has a usable entry to pick it and a
/// will-load entry shown in the picked list; will-load entries not picked wait in TempFolder.
/// </summary>
public abstract class ADebugMapTestSelection : MonoBehaviour
{
	[SerializeField] protected GameObject entryObjectPrefab;
	[SerializeField] protected Transform UsableEntrisParant;
	[SerializeField] protected Transform WillLoadEntrisParant;
	[SerializeField] protected Transform TempFolder;

	protected List<DebugMapTestEntry> UsableEntryObjects = new List<DebugMapTestEntry>();
	protected List<DebugMapTestEntry> WillLoadEntryObjcts = new List<DebugMapTestEntry>();
	/// <summary>The picked will-load entries, in the order they were picked.</summary>
	protected List<DebugMapTestEntry> WillLoadEntries = new List<DebugMapTestEntry>();

	public abstract void Create();

	public abstract void Notify(string entryName, DebugMapTestEntry.EntryType entryType);

	public abstract bool IsSatisfyCondition();

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}
}
