/*
 * Wraps Unity's Resources loading with two static caches, one for single assets and one for
 * arrays, both keyed by requested type name plus path. LoadAndCloneAsset builds on the
 * single-asset cache to instantiate a new copy on every call. The async pair passes straight
 * through to Resources without caching, and ClearAssets empties both caches before asking Unity to
 * unload unused assets.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ResourceLoader
{
	static private Dictionary<string, Object> CachedObjects = new Dictionary<string, Object>();
    static private Dictionary<string, Object[]> CachedObjectLists = new Dictionary<string, Object[]>();

	/// <summary>
	/// Walks every Renderer under the object, inactive ones included, and for each shared material
	/// with a main texture assigns that texture's width back to itself.
	/// </summary>
	public static void UploadObjectToVRAM(GameObject gameObject)
	{
		int width = 0;
		foreach (Renderer renderer in gameObject.GetComponentsInChildren<Renderer>(true)) {
			foreach (Material material in renderer.sharedMaterials) {
				if (material.mainTexture != null) {
					width = material.mainTexture.width;
					material.mainTexture.width = width;
				}
			}
		}
	}

	public static T LoadAsset<T>(string resourcePath) where T : Object
	{
		T ret = null;
		// Example: LoadAsset<Sprite>("UI/icon") uses the key "UnityEngine.Sprite:UI/icon", so the
		// same path requested as another type is loaded and cached separately.
		string key = typeof(T).FullName + ":" + resourcePath;
		if (!CachedObjects.ContainsKey(key))
		{
			ret = Resources.Load<T>(resourcePath);

			// A null result is cached as well, so a path that failed to load keeps returning null
			// until ClearAssets runs.
			CachedObjects.Add(key, ret);
		}
		else
		{
			ret = CachedObjects[key] as T;
		}

		return ret;
	}

    public static T[] LoadAssetAll<T>(string resourcePath) where T : Object
    {
        T[] ret = null;
        string key = typeof(T).FullName + ":" + resourcePath;
        if (!CachedObjectLists.ContainsKey(key))
        {
            ret = Resources.LoadAll<T>(resourcePath);
            CachedObjectLists.Add(key, ret);
        }
        else
        {
            ret = CachedObjectLists[key] as T[];
        }

        return ret;
    }

    public static T LoadAndCloneAsset<T>(string assetPath) where T : Object
    {
        T ret = null;
        T prefab = LoadAsset<T>(assetPath);
        if (prefab != null)
        {
            // The cached prefab stays shared; each call hands the caller its own new instance.
            ret = Object.Instantiate<T>(prefab);
        }
        if (prefab == null || ret == null)
        {
            Debug.LogError("Coudln't load and clone prefab from : " + assetPath);
        }
        return ret;
    }

    public static ResourceRequest LoadAssetAsync<T>(string assetPath) where T : Object
    {
        return Resources.LoadAsync<T>(assetPath);
    }

    public static T LoadAssetFromAsyncOp<T>(ResourceRequest asyncOp) where T : Object
    {
        return asyncOp.asset as T;
    }

	public static void ClearAssets()
	{
		CachedObjects.Clear();
        CachedObjectLists.Clear();
        Resources.UnloadUnusedAssets();
	}
}
