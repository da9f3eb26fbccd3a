/*
 * Applies sorting layer and order settings to this object's renderer, or to its child renderers,
 * at Start and then every frame unless doUpdate is false.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Tools/SortingHelper")]
[ExecuteInEditMode]
public class SortingHelper : MonoBehaviour
{
	public string sortingLayerName = string.Empty;
	public int sortingLayerID;
	public int sortingOrder;
	public bool doUpdate = true;
	public bool doChildren;

	private List<Renderer> renderers = new List<Renderer>();

	private void Start()
	{
		if (doChildren)
		{
			// The list is filled only here, so renderers on inactive children and any added later
			// are left out.
			renderers.AddRange(GetComponentsInChildren<Renderer>());
		}
		else
		{
			renderers.Add(GetComponent<Renderer>());
		}
		UpdateRenderers();
		// With doUpdate false the component disables itself, so Update never runs and the settings
		// are applied only once.
		enabled = doUpdate;
	}

	private void Update()
	{
		UpdateRenderers();
	}

	private void UpdateRenderers()
	{
		for (int i = 0; i < renderers.Count; ++i)
		{
			UpdateRenderer(renderers[i]);
		}
	}

	private void UpdateRenderer(Renderer r)
	{
		if (r == null)
			return;
		r.sortingLayerID = sortingLayerID;
		// A non-empty name overrides the ID just assigned.
		if (sortingLayerName != string.Empty)
		{
			r.sortingLayerName = sortingLayerName;
		}
		// An order of 0 leaves each renderer's own order alone, so a renderer already at 5 keeps
		// 5.
		if (sortingOrder != 0)
		{
			r.sortingOrder = sortingOrder;
		}
    }
}
