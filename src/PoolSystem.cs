/*
 * Keeps a reusable list of copies of one prefab component, where a copy is free while its
 * GameObject is inactive and in use while it is active. GeneratePoolFromPrefab stores the prefab
 * and parent, then SetPoolCount fills the list through AddToPoolFromPrefab. The lookup methods
 * first drop destroyed entries, then search by active state, and Get grows the list when nothing
 * is free. Callers switch returned objects on and off themselves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PoolSystem<T> where T : Component
{
    public List<T> Pool = new List<T>();
    private T Prefab;
    private Transform Parent;

    public PoolSystem()
    {
        IsInitialized = false;
    }
    
    public bool IsInitialized { get; private set; }

    ~PoolSystem()
    {
        Pool.Clear();
        Pool = null;
        Parent = null;
        Prefab = null;
    }

    public void GeneratePoolFromPrefab(T prefab, int count)
    {
        GeneratePoolFromPrefab(prefab, count, null);
    }

    public void GeneratePoolFromPrefab(T prefab, int count, Transform parent)
    {
        Prefab = prefab;
        Parent = parent;
        SetPoolCount(count);
        // True only when a prefab was given, even if count was zero and nothing was created.
        IsInitialized = (Prefab != null);
    }

    /// <summary>
    /// Only grows the list, and adds nothing without a prefab: with 3 entries and count 5 two
    /// copies are added, while with count 2 none are removed.
    /// </summary>
    public int SetPoolCount(int count)
    {
        if(Prefab != null)
        {
            while (Pool.Count < count)
            {
                AddToPoolFromPrefab(Prefab);
            }
        }
        return GetCount();
    }

	public T AddToPoolFromPrefab(T prefab)
	{
        if(prefab == null)
        {
            Debug.LogError("Couldn't generate new object from prefab : " + prefab);
            return null;
        }
        GameObject copy = GameObject.Instantiate(prefab.gameObject);
        // Copies start inactive so Get counts them as free.
        copy.SetActive(false);
        // Local position and scale are read before reparenting and written back after it, so the
        // copy keeps the prefab's local values under Parent; a null Parent puts it at the scene
        // root.
        Vector3 pos = copy.transform.localPosition;
        Vector3 scale = copy.transform.localScale;
        copy.transform.SetParent(Parent, false);
        copy.transform.localPosition = pos;
        copy.transform.localScale = scale;
        T t = copy.GetComponent<T>();
        Pool.Add(t);
		return t;
	}

    public T Get()
    {
        T t = null;
        // Unity's overloaded null check also matches destroyed objects, so copies destroyed
        // elsewhere are dropped before the search.
        Pool.RemoveAll(x => x == null);
        t = Pool.Find(x => x.gameObject.activeSelf == false);
        if(t == null)
        {
            // With no free copy the pool grows by one; if Prefab is null this logs an error and
            // Get returns null.
            t = AddToPoolFromPrefab(Prefab);
        }
        return t;
    }

    public T GetCurrentlyUsed()
    {
        Pool.RemoveAll(x => x == null);
        return Pool.Find(x => x.gameObject.activeSelf == true);
    }

    public void RemoveFromPool(T element)
    {
        if(element != null)
        {
            // Only the list entry goes; the GameObject is neither destroyed nor deactivated.
            Pool.Remove(element);
        }
    }

    public List<T> GetAllCurrentlyUsed()
    {
        Pool.RemoveAll(x => x == null);
        return Pool.FindAll(x => x.gameObject.activeSelf == true);
    }

    public int GetCount()
    {
        return Pool.Count;
    }

}
